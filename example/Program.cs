using System;
using UnityEngine;

// The host's part (what the Unity scene does): for now only the game model object and its table.
public static class Program {
	public static void Main() {
		Host.Reset();
		GameObject gameModelGO = new GameObject("GameModel");
		gameModelGO.AddComponent<Localization>();
		gameModelGO.AddComponent<GameModel>();
		Host.Frame();
		Console.WriteLine(Localization.GetLocalizedString(26) + " " + Localization.GetLocalizedString(27));
	}
}
