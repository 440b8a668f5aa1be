/*
 * On Start it asks the host web page to run RequestFacebookProfile. Public methods show a profile
 * name and download a profile photo into GUI elements. An on-screen button posts a fixed form to a
 * web endpoint.
 */
using UnityEngine;
using System.Collections;

public class WebCommunication : MonoBehaviour {
	public GUITexture m_guiTexture;
	public GUIText m_guiText;
	// Use this for initialization
	
	public void Start () {
		Application.ExternalCall("RequestFacebookProfile");
	}
	
	public void SetFacebookProfileName( string a_username ) {
		m_guiText.text = a_username;
	}
	
	/// <summary>
	/// This is an iterator, so the download only proceeds when it is run through StartCoroutine. On
	/// success the GUI texture is sized to the image's pixel width and height.
	/// </summary>
	public IEnumerator SetFacebookProfilePhoto( string a_photoUrl ) {
		WWW www = new WWW( a_photoUrl );
		yield return www;
		if( www.error != null ) {
			Debug.Log( www.error );
		}else {
			Texture2D newTextureFromWeb = www.texture;
			m_guiTexture.texture = newTextureFromWeb;
			m_guiTexture.pixelInset = new Rect( 0, 0, newTextureFromWeb.width, newTextureFromWeb.height );
		}
	}
	
	public void OnGUI() {
		if (GUI.Button(new Rect(Screen.width * 0.5f - 64, Screen.height *0.5f, 128, 24), "Post something to my wall!"))
		{
			StartCoroutine(PublishToWall());
		}			
	}
	
	public IEnumerator PublishToWall() {
		WWWForm form = new WWWForm();
		string url = "http://www.wallpost.example/unityfacebook/publishtowall.php";
		
		form.AddField("description", "Come play");
		form.AddField("msg", "PLACE MESSAGE HERE");

		WWW www = new WWW(url, form);
		yield return www;
		
		if( www.error != null ) {		
			Debug.Log( www.error );
		}
		
	Debug.Log("FaceBook Publish");
	
	}
}
