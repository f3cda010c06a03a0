using UnityEngine;

public static partial class Scenes
{
	static void Level(bool challenge) { Canvas(); }
}

public static partial class Prefabs
{
	static void RegisterLevels() { }
}
