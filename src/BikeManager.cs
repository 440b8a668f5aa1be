using UnityEngine;

/// <summary>
/// Shows the bike screen with only the bike models that fit the stored rider.
/// </summary>
public class BikeManager : MonoBehaviour {

	public GameObject bikeScreen;
	public RiderBikeSelector[] bikeModels; // the bike models, each listing the riders it is used for

	private static BikeManager bikeManager;

	public void Start () {
		// SelectBike uses this static instance, so it can't run before this Start has set it.
		bikeManager = this;
	}

	public static void SelectBike(GameObject currentScreen) {
		if(currentScreen != bikeManager.bikeScreen) {
			bikeManager.bikeScreen.SetActive(true);
			currentScreen.SetActive(false);
		}

		// Only the models made for the stored rider stay visible, with that rider's textures.
		foreach(RiderBikeSelector model in bikeManager.bikeModels) {
			if(model.IsSelectedModel()) {
				model.gameObject.SetActive(true);
				model.SetTextures();
			} else {
				model.gameObject.SetActive(false);
			}
		}
	}
}
