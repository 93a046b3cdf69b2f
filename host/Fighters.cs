// The fighters' prefabs, kept outside every scene and cloned by the game's own Instantiate: placeholders for now,
// holding a PlayerController with what the menu reads; the stage issues fill them in.
using UnityEngine;

public static partial class Scenes
{
	static PlayerController FighterPrefab(string name)
	{
		return Engine.MakePrefab(() => Add<PlayerController>(new GameObject(name), p => p.str_name = name));
	}
}
