using UnityEngine;

public static partial class Scenes
{
	static void Map() { Canvas(); }
}

public static partial class Prefabs
{
	static void RegisterMaps() { }
}
