/*
 * Applies textures chosen by the stored rider and per-rider bike preferences, either to its own
 * renderers or to given ragdoll renderers. IsSelectedModel tells whether this model lists the
 * current rider.
 */
using UnityEngine;

public class RiderBikeSelector : MonoBehaviour {

	public Renderer riderRenderer;
	public Texture[] riderTextures;
	public Renderer[] bikeRenderers;
	public Texture[] bikeTextures;
	public int[] applicableRiders;
	
	public bool IsSelectedModel() {
		int selectedRider = PlayerPrefs.GetInt("selectedRider", 1);
		foreach (int i in applicableRiders) {
			if (i == selectedRider)
				return true;
		}
		return false;
	}
	
	public void SetTextures() {
		int selectedRider = PlayerPrefs.GetInt("selectedRider", 1);
		// Bike choice is stored per rider, e.g. rider 2 reads key selectedBike2, defaulting to
		// bike 1.
		int selectedBike = PlayerPrefs.GetInt("selectedBike" + PlayerPrefs.GetInt("selectedRider"), 1);
		
		// Preferences are 1-based, so rider 1 uses riderTextures[0].
		riderRenderer.material.mainTexture = riderTextures[selectedRider - 1];
		foreach (Renderer r in bikeRenderers)
			r.material.mainTexture = bikeTextures[selectedBike - 1];
	}
	
	public void SetTextures(Renderer riderRagdoll, Renderer bikeRagdoll) {
		int selectedRider = PlayerPrefs.GetInt("selectedRider", 1);
		int selectedBike = PlayerPrefs.GetInt("selectedBike" + PlayerPrefs.GetInt("selectedRider"), 1);
		
		riderRagdoll.material.mainTexture = riderTextures[selectedRider - 1];
		bikeRagdoll.material.mainTexture = bikeTextures[selectedBike - 1];
	}
}
