using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The build's scene list and project settings, as Unity's build settings and tag manager hold
	/// them: for each scene, the name of its entry object as the code looks it up and its script.
	/// A reference to one of the game's scripts that only the scene file would set gets a blank
	/// placeholder holding that script with its default values.
	/// </summary>
	public static class SceneTable
	{
		static readonly Type[] GameScripts = { typeof(P001Scene), typeof(P002Scene), typeof(P003Scene), typeof(P004Scene),
			typeof(P005Scene), typeof(P006Scene), typeof(P007Scene), typeof(P009Scene) };

		public static void Register()
		{
			// The project's own physics layers (tag manager).
			Engine.SetLayer(8, "CHAR");
			Engine.SetLayer(9, "Ground");

			Engine.RegisterScene("LoadingScene", "LoadingScene", typeof(LoadingScene), null);
			Engine.RegisterScene("LoadingBlankScene", "LoadingBlankScene", typeof(LoadingBlankScene), null);
			Engine.RegisterScene("Main", "PBase", typeof(MainScene), delegate(Component scene)
			{
				((MainScene)scene).NavPoints = Engine.MakePlaceholder("NavPoints").AddComponent<RandomPoints>();
			});
			foreach (Type script in GameScripts)
				Engine.RegisterScene(script.Name.Substring(0, 4), "PBase", script, null);
		}
	}
}
