using UnityEngine;

/// <summary>
/// Activates a Computer Controlled Car, for use with ACComputerControl class
/// </summary>
public class ACCarTrigger : MonoBehaviour
{
	public ACComputerControl target;
	
	/// <summary>
	/// A null target is ignored.
	/// </summary>
	public void activate()
	{
		if (target != null)
		{
			print ("Activating car "+target);
			target.Activate();
		}
	}
}
