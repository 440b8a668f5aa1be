// Stand-in host side for the services: Host.Reset() clears every service stand-in's state.

namespace UnityEngine {

	public static partial class Host {

		static partial void ResetServices() {
			GoogleIAB.HostReset();
			GoogleIABManager.HostReset();
			MobclixAndroid.HostReset();
			EtceteraAndroid.HostReset();
			FlurryAndroid.HostReset();
		}
	}
}
