using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The build's scene list and project settings, as Unity's build settings and tag manager hold
	/// them: for each scene, the name of its entry object as the code looks it up and its script.
	/// Scenes whose script is not in the build yet load a blank "PBase".
	/// </summary>
	public static class SceneTable
	{
		public static readonly string[] Games = { "P001", "P002", "P003", "P004", "P005", "P006", "P007", "P009" };

		public static void Register()
		{
			Engine.RegisterScene("LoadingScene", "LoadingScene", typeof(LoadingScene), null);
			Engine.RegisterScene("LoadingBlankScene", "LoadingBlankScene", typeof(LoadingBlankScene), null);
			Engine.RegisterScene("Main", "PBase", null, null);
			foreach (string game in Games)
				Engine.RegisterScene(game, "PBase", null, null);
		}
	}
}
