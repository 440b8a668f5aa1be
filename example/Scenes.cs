using UnityEngine;

/// <summary>
/// The scenes the engine would load from its scene files, registered with the host by index and
/// name; the last one built of each stays reachable for the host.
/// </summary>
public static class Scenes {

	public static MenuScene menu;
	public static LevelScene level;

	public static void Register() {
		Host.Register(0, "Main Menu", () => menu = MenuScene.Build());
		Host.Register(1, "Level 1", () => level = LevelScene.Build());
		Host.Register(2, "Level 2", () => level = LevelScene.Build());
	}
}
