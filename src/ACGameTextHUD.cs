/*
 * Draws the score, the checkpoint timer floored to whole seconds, and the player's position out of
 * the total in a row along the top of the screen. All three values come from the ranking component
 * on the object named LevelControl, which Start finds once.
 */
using UnityEngine;

public class ACGameTextHUD : MonoBehaviour {
	
    public GUIStyle hudStyle;
    
    private float actualHorizontal = 0f;
    private const float nativeHorizontal = 960f;
    private const float nativeVertical = 640f;
    private Vector3 guiScale = Vector3.zero;
    private float guiRatio = 1f;
    
    //Screen rects
    private Rect scoreRect = new Rect();
    private Rect positionRect = new Rect();
    private Rect checkPointRect = new Rect();
    
    private ranking rankScript;

    
    //Calculate the aspect ratio and then create a screen matrix based on ours.
    public void InitializeScreenMatrix()
    {
        //calculate the aspect ratio
        actualHorizontal = Screen.width;
        // Only the width is compared with the 960-wide layout, and the same ratio is used for both
        // axes, so labels keep their proportions on any aspect ratio.
        guiRatio = actualHorizontal / nativeHorizontal;

        guiScale = new Vector3(guiRatio, guiRatio, 1.0f);
    }
	
	public void Start()
	{
        rankScript = GameObject.Find("LevelControl").GetComponent<ranking>();
        
        InitializeScreenMatrix();
	}
	
    public void OnGUI()
    {
        // The origin sits at screen center minus 140 scaled units, so label x values are offsets
        // from there; on a 1920-wide screen the scale is 2, the origin is 680, and the score at
        // -320 lands at 40.
        GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2 - 140 * guiScale.x, guiScale.y, 0.0f), Quaternion.identity, guiScale);
        
        GUI.Label( new Rect(-320, 2, 200, 80), "SCORE " + rankScript.playerScore, hudStyle );
        GUI.Label( new Rect(120, 2, 200, 80), Mathf.Floor(rankScript.m_fCheckpointTime).ToString(), hudStyle );
        GUI.Label( new Rect(425, 2, 200, 80), "POSITION " + rankScript.GetPlayerPosition().ToString() + "/" + rankScript.arrayLen.ToString(), hudStyle );
    }
}
