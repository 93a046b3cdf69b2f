// The stage's crates and pickups.
using UnityEngine;

public static partial class Scenes
{
	static void Items(StageController stage) { }
}
