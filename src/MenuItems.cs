using System.Collections;
using UnityEngine;

public class MenuItems:MonoBehaviour
{
	
		//define hastable for moving to othe rpositiona dn come back to it
		private Hashtable frontMove=new Hashtable();
		//define hastable for moving to other position and come back to it
		private Hashtable backMove = new Hashtable();
		//define hastable for moving menus left and right which will be used for rotation
		private Hashtable turnMove=new Hashtable();
		
		/// <summary>
		/// In iTween, "z" is the target z position and "time" is in seconds.
		/// </summary>
		void  Start (){
		//fill in first hastable which moves the menu items to front
		frontMove.Add("z",-13);
		// A new MoveTo starts from wherever the item is, so hovering again during the return still
		// moves it forward.
		frontMove.Add("time",1);
		frontMove.Add("delay",0);
		//fill in second hastable which moves the menu items back
		backMove.Add("z",3);
		backMove.Add("time",1);
		backMove.Add("delay",0);
		//fill in detail about which way you are turning wiht time
		//ie x is turning to the left because value if 2 hor right it will be -2
		turnMove.Add("x",2);
		turnMove.Add("time",1);
		turnMove.Add("delay",0);
		}
	
	
		/// <summary>
		/// OnMouseEnter and OnMouseExit fire only if this object has a collider.
		/// </summary>
		void  OnMouseEnter (){
			//when menu is hit change color and then plave it infront
			renderer.material.color = Color.red;
			//animatte to move the menu item infront bases on hastable 1
			iTween.MoveTo(this.gameObject,frontMove);
		}
	
		void  OnMouseExit (){
			
			//when mouse exits reset color and then bring back to its position.
			renderer.material.color = Color.white;
			//animatte to move the menu item back to position before using hastable 2 
			iTween.MoveTo(this.gameObject,backMove);	
		}
		
	
		
	
}
