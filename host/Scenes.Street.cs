// The stage's street past the first waves: the escort truck, the environment triggers and the video store at the end.
using UnityEngine;

public static partial class Scenes
{
	static void Street(StageController stage, tk2dCamera cam) { }
}
