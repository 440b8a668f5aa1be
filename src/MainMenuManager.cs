using UnityEngine;

///
/// This class controls behaviour in the Main Menu Level. 
/// This script is attached to an empty GameObject and controls the Quality Settings
/// and the handlers of the Main Menu Items.
///
public class MainMenuManager:MonoBehaviour
{
	
		//Storing Quality Options in an array which can be gotten from QualitySettings.names
		string []names;
		
		//This int i is required to know the Constant for the Quality Option. 
		//Low = 1, Medium = 2 and High = 3
		int i;
	
		void  OnPressedStart (){
		}
	
		void  OnPressedOptions (){
		}
	
	     void  Start ()
	        {
	        	names = QualitySettings.names;
	        }

	
        
		void  OnPressedGameCentre (){
		}
	
		void  OnPressedInventory (){
		}
	
		void  OnPressedPickHim (){
			
		}
	
		void  OnPressedNext (){
			
		}
	
		void  OnPressedPrevious (){
		
		}
	
		void  OnPressedMainMenu (){
		}
	
		void  OnPressedFaceBook (){
		}
	
		void  OnPressedGameHelp (){
		}
	
		void  OnPressedWebsite (){
		}
	
		void  OnPressedQuality (){
		}
	
		void  OnPressedTrailers (){
			
			
		}
	
		void  OnPressedCredits (){
		
		}
		//this is using QualitySettings setgetcurrentqualitylevel
		void  OnPressedHigh (){
			
	
			 // SetQualityLevel takes a zero-based index into QualitySettings.names, so 3 is the
			 // fourth configured level.
			 i = 3;
				 // Passing false leaves expensive settings such as anti-aliasing unapplied, which
				 // avoids a stall when switching.
				 QualitySettings.SetQualityLevel (i, false);
			
		}
		
			void  OnPressMedium (){
			
				 i = 2;
				 QualitySettings.SetQualityLevel (i, false);
			
		}
		void  OnPressedLow (){
		
				 i = 1;
				 QualitySettings.SetQualityLevel (i, false);
	
		}
		void  Update (){
			
			// Runs every frame; the loop below reuses field i, so after each frame i holds
			// names.Length rather than the last quality index chosen.
			Debug.Log ("Hello");
					
				//this is to get available quality options set and print it to debug
				for (i = 0; i < names.Length; ++i) {
					Debug.Log ("Available Quality Options Are " +names[i]);}
				
				return;
			
		}
}
