using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
	/// <summary>
	/// Plays the engine's part: Application's settings, the scenes, the frames, and one typed command
	/// a line from standard input between frames. Ends on quit, at the end of input, or on Application.Quit.
	/// </summary>
	public static class Program
	{
		public const string Version = "1.0";
		public const string ProductName = "Galnevio";
		public const string Identifier = "com.galnevio.client";

		// One entry a scene of src/Scenes/: the name the code loads it by and its Build method, e.g. ("Main", MainScene.Build).
		static readonly (string name, Action build)[] scenes =
		{
			("Main", MainScene.Build),
			("GameR", GameRScene.Build),
			("GameJJ_PS", GameJJ_PSScene.Build),
			("Game16C", Game16CScene.Build),
			("Game52C", Game52CScene.Build),
			("Game90", Game90Scene.Build),
			("GameDC", GameDCScene.Build),
			("GameS2W", GameS2WScene.Build),
			("GameDC_AB", GameDC_ABScene.Build),
			("GameAB", GameABScene.Build),
		};

		public static void Main(string[] args)
		{
			Start();
			var lines = new BlockingCollection<string>();
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null) lines.Add(line);
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();
			while (!Engine.QuitRequested)
			{
				if (lines.TryTake(out string line))
				{
					if (!Commands.Run(line, Console.Out)) break;
				}
				else if (lines.IsCompleted)
				{
					break;
				}
				Engine.Run(Engine.FrameTime);
			}
			Engine.Reset();
		}

		// Sets Application's settings, registers the scenes and loads Main.
		public static void Start()
		{
			Application.version = Version;
			Application.productName = ProductName;
			Application.identifier = Identifier;
			foreach (var scene in scenes) SceneManager.RegisterScene(scene.name, scene.build);
			SceneManager.LoadScene("Main");
		}
	}
}
