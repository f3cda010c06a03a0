using UnityEngine;

public static partial class Scenes
{
	static void Splash() { Canvas(); }
	static void Home() { Canvas(); }
	static void AnimationScene() { Canvas(); }
	static void Status() { Canvas(); }
	static void TestLoad() { Canvas(); }
	static void Tree() { Canvas(); }
}

public static partial class Prefabs
{
	static void RegisterCommon() { }
}
