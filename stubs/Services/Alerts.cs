// Stand-in for the Etcetera alerts and Flurry analytics plugins (Prime31): they record what was asked.
using System.Collections.Generic;

public static class EtceteraAndroid {

	private static readonly List<string> titles = new List<string>();

	public static string lastAlertTitle { get; private set; }
	public static int alertCount { get; private set; }
	public static List<string> alertTitles { get { return titles; } }

	/// <summary>
	/// No dialog appears in this stub; the plugin shows a native Android alert with the given
	/// button.
	/// </summary>
	public static void showAlert(string title, string message, string positiveButton) {
		lastAlertTitle = title;
		alertCount++;
		titles.Add(title);
	}

	internal static void HostReset() {
		lastAlertTitle = null;
		alertCount = 0;
		titles.Clear();
	}
}

public static class FlurryAndroid {

	public static int sessionCount { get; private set; }

	public static void onStartSession(string apiKey, bool initializeAdSupport, bool enableTestAds) {
		sessionCount++;
	}

	internal static void HostReset() {
		sessionCount = 0;
	}
}
