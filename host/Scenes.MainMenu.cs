// The main menu scene (press start, menu, options, character selection) and the roster of selectable characters.
using UnityEngine;

public static partial class Scenes
{
	static void MainMenu()
	{
		MainCamera();
	}

	/// <summary>The selectable characters, each with its fighter prefab.</summary>
	static void Roster(GlobalInfo info) { }
}
