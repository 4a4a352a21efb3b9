// Part of the host, which plays Unity's part: the scene that Unity would load, built in code in the
// order the scripts assume (prefabs are assets, then the managers, the hero and the UI screens).
using UnityEngine;

public static partial class Scene
{
	public static void Build()
	{
		BuildPrefabs();
		BuildManagers();
		BuildUI();
		WireManagers();
	}
}
