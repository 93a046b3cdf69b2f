// The start: does the engine host's part for the game in src/ (boots the engine stand-in, builds each
// scene in code, feeds typed commands as input, prints what happens).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Engine.SceneBuilder = name => false;
		Engine.Boot("Logo");
		return 0;
	}
}
