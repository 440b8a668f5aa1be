/*
 * Each frame while start is set, shows "Loading" and calls Application.LoadLevel once the
 * streaming progress for whichlevel reaches 1; otherwise it clears the text.
 */
using UnityEngine;

public class loading : MonoBehaviour
{
	
	public int whichlevel;
	public bool start=false;
	public GUIText loadingGUiText;
	
	public void Update()
	{

		if (start == true)
		{
		  loadingGUiText.text = "Loading";
			if(Application.GetStreamProgressForLevel(whichlevel) == 1)
					{
						Application.LoadLevel(whichlevel);
							
					}
		}
		
		else if (start == false)
		{
			loadingGUiText.text = string.Empty;
		}
		}
	}
