using UnityEngine;

public class speedMeter : MonoBehaviour {
	
	public GameObject speedText;
	
	public Texture2D dialTex;
	public Texture2D needleTex;
	public Vector2 dialPos;
	
	
	
	public float topSpeed;
	public float stopAngle;
	public float topSpeedAngle;
	
	public static float speed = 0;
	
	public static float rpmspeed;
	
	private GameObject player;
	
	
	void Start ()
	{
		player = GameObject.FindWithTag("player");
		speedText = GameObject.Find("speedText");
		
	}
	
	void Update ()
	{
		if(player == null)
		{
			player = GameObject.FindWithTag("player");
		}
		
		// Recomputed every frame so the dial stays centred near the bottom edge after a resize.
		dialPos.x=Screen.width/2-110;
		dialPos.y=Screen.height-220;
		
		//get the speed from the player rigidbody		
		if (player && player.rigidbody) {

			// Local forward velocity in m/s times 3.6 gives km/h, so 10 m/s shows 36. Moving
			// backwards gives a negative value.
			speed = player.transform.InverseTransformDirection(player.rigidbody.velocity).z * 60*60/1000;
			speedText.guiText.text = Mathf.Floor(speed).ToString();

		}
	
	}
	
	
	
	void OnGUI()
	{
		//Draw the meter image
		GUI.DrawTexture (new Rect (dialPos.x, dialPos.y, dialTex.width, dialTex.height), dialTex);
		
		Vector2 tp;
		
		//Center of the needle
		tp.x = dialPos.x+128;
		tp.y = dialPos.y+128;
		
		// The rotation changes GUI.matrix for every later GUI call, so it must be restored after
		// the needle is drawn.
		Matrix4x4 svMat = GUI.matrix; // save current matrix
		
		// Math to work out the current speed to angle
		float speedFraction=speed/topSpeed;
		// Lerp clamps to 0..1, so speeds below zero or above topSpeed pin the needle at an end.
		// With topSpeed 200, a speed of 100 lands halfway.
		float needleAngle=Mathf.Lerp (stopAngle,topSpeedAngle,speedFraction);

		
		//Rotate the draw around the needle's pivot
		GUIUtility.RotateAroundPivot (needleAngle, tp);
		GUI.DrawTexture (new Rect (tp.x,tp.y-(needleTex.height/2), needleTex.width,needleTex.height), needleTex);
		

		GUI.matrix = svMat; // restore matrix
	
	}
}
