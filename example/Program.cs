using UnityEngine;

public static class Program {

	public static int Main() {
		Host.Reset();
		Scenes.Register();
		Host.Load(0);
		Host.Step();
		return 0;
	}
}
