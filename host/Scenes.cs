// The host's scene builders: each creates the objects and wiring that a scene's scripts use, as
// the scene file would in Unity, and the prefabs the scripts load by path.
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public static void Register()
		{
			Engine.RegisterScene("Loading", Loading);
		}

		static void Loading()
		{
			new GameObject("Loading");
		}
	}
}
