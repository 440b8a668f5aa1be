// Stand-in for the Mobclix ads plugin (Prime31 MobclixAndroid): keeps what is shown for the host to read.

public enum MobclixAndroidAd {
	STANDARD_320_50,
	TABLET_50,
	AdSize_320x50
}

public enum MobclixAdPlacement {
	CENTERED,
	Top
}

public static class MobclixAndroid {

	public static bool bannerShown { get; private set; }
	public static int fullScreenRequested { get; private set; }
	public static int fullScreenShown { get; private set; }

	public static void createBanner(MobclixAndroidAd size, MobclixAdPlacement placement) {
		bannerShown = true;
	}

	public static void destroyBanner() {
		bannerShown = false;
	}

	public static void requestFullScreenAd() {
		fullScreenRequested++;
	}

	public static void displayFullScreenAd() {
		fullScreenShown++;
	}

	internal static void HostReset() {
		bannerShown = false;
		fullScreenRequested = 0;
		fullScreenShown = 0;
	}
}
