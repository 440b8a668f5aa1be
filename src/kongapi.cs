/*
 * Keeps itself across scene loads and asks the host page's kongregateUnitySupport object, if it
 * exists, to call OnKongregateAPILoaded back. That callback then parses the user info into fields.
 */
using UnityEngine;

public class kongapi : MonoBehaviour
{
	public bool isKongregate = false;
	public int userId = 0;
	public string gameAuthToken = string.Empty;
	static string username = "Guest";
    public void OnKongregateAPILoaded(string userInfoString)
    {
        isKongregate = true; 
		Debug.Log("ON KONG");
        // Expects "id|name|token", so "42|guest1|t1" gives userId 42. Fewer than three parts, or
        // an id that is not a number, throws.
        string[] userInfoParams = userInfoString.Split('|');
        userId = int.Parse(userInfoParams[0]);
        username = userInfoParams[1];
        gameAuthToken = userInfoParams[2];
        
    }
	
	public void Update()
	{
	}
	
	
	

    public void Start () {
  DontDestroyOnLoad(gameObject);
    Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined')"
        + "{ " + "kongregateUnitySupport.initAPI('KongregateAPI', 'OnKongregateAPILoaded');"
        + "}");
    }

	public void Awake()
	{
	DontDestroyOnLoad(transform.gameObject);
	Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined')" + "{ " + "kongregateUnitySupport.initAPI('KongregateAPI', 'OnKongregateAPILoaded');"
		+ "}");
        // Saves whatever username holds right now, which is "Guest" unless an earlier callback has
        // already set the static value.
        PlayerPrefs.SetString("Player Name", username);
		
	
	}

}
