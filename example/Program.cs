/*
 * Runs the first scene for up to 1200 frames until the privacy popup is active, presses Escape,
 * then runs up to 120 more frames to see whether the loader is gone, printing the screen text
 * whenever it changes.
 */
using System;
using UnityEngine;

// Starts the game from its first scene and prints the screen each time it changes.
public static class Program
{
	/// <summary>
	/// Starts null, so the first Show always prints.
	/// </summary>
	static string last;

	static void Show()
	{
		string screen = string.Join(" | ", Host.ScreenTexts());
		if (screen != last) Console.WriteLine("[" + Time.realtimeSinceStartup.ToString("F2") + " s] " + screen);
		last = screen;
	}

	public static void Main()
	{
		FirstScene.Register();
		Loader loader = FirstScene.Build();
		Show();
		for (int i = 0; i < 1200 && !loader.privacyPolicyPopup.gameObject.activeSelf; i++) { Host.Frame(); Show(); }
		Console.WriteLine("-- Back pressed");
		Host.PressKey(KeyCode.Escape);
		Show();
		for (int i = 0; i < 120 && loader != null; i++) { Host.Frame(); Show(); }
		Console.WriteLine(loader == null ? "-- Loader gone" : "-- Loader still there");
	}
}
