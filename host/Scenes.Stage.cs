// The stage scene, Fortaleza_Hud, loaded additively from the menu.
using UnityEngine;

public static partial class Scenes
{
	static void Stage()
	{
	}
}
