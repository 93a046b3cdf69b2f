// The stage's ambient props, the balance panel and the debug mover.
using UnityEngine;

public static partial class Scenes
{
	static void Props(StageController stage, tk2dCamera cam) { }
}
