using UnityEngine;

public class OnClickURL : MonoBehaviour {
	public string URL;
	
	// Open a URL in a browser
	public void OnClick()
	{
		// URL comes from the inspector and opens in the platform's default handler.
		Application.OpenURL(URL);
	}
}
