// The start: plays the Unity player's part for the game. It registers the build's scenes (each a description of just
// the objects the code finds in it, under Scenes/), loads scene 0, runs frames and reads commands from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UI;
using UI.MainMenuControllers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Host
{
	public static class Program
	{
		public static readonly string[] Scenes =
		{
			"CoreScene", "MainMenuSceneNew", "IntroScene", "MainIsland", "HarborIsland", "LootIsland", "SmallIsland"
		};

		public static void Main()
		{
			Boot();
			string line;
			while (!Engine.Quitting && (line = Console.ReadLine()) != null)
			{
				Execute(line);
			}

			Engine.Quit();
		}

		// Registers the build list and loads scene 0, as the player does when the game starts.
		public static void Boot()
		{
			foreach (var scene in Scenes)
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Scenes", scene + ".json");
				SceneManager.RegisterScene(scene, () => Prefabs.BuildScene(File.ReadAllText(file)));
			}

			ParseServer.LocalParseServer.TryStart(Network.ParseRestApi.ServerUrl);
			SceneManager.LoadScene(0);
			Engine.Step();
		}

		public static void Execute(string line)
		{
			var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return;
			}

			switch (words[0])
			{
				case "wait":
					Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "click":
					Notify(words, "OnClick", null);
					break;
				case "press":
					Notify(words, "OnPress", true);
					break;
				case "release":
					Notify(words, "OnPress", false);
					break;
				case "key":
					var key = (KeyCode) Enum.Parse(typeof(KeyCode), words[1], true);
					Input.SetKey(key, true);
					Engine.Run(words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : Engine.FrameTime);
					Input.SetKey(key, false);
					Engine.Step();
					break;
				case "mouse":
					Input.SetMouse(new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f),
						words.Length > 3 ? int.Parse(words[3]) : -1);
					Engine.Step();
					break;
				case "look":
					Application.Output.Write(Look());
					break;
				case "quit":
					Engine.Quit();
					break;
				default:
					Application.Output.WriteLine("Unknown command: " + line);
					break;
			}
		}

		private static void Notify(string[] words, string message, object argument)
		{
			string name = string.Join(" ", words.Skip(1));
			var target = FindActive(name);
			if (target == null)
			{
				Application.Output.WriteLine("No active object named " + name);
				return;
			}

			UICamera.Notify(target, message, argument);
			Engine.Step();
		}

		// The first active object of that name, or whose path ends with that slash-separated path; NAME#N picks the Nth.
		public static GameObject FindActive(string name)
		{
			int hash = name.LastIndexOf('#');
			int index = hash > 0 ? int.Parse(name.Substring(hash + 1)) - 1 : 0;
			name = hash > 0 ? name.Substring(0, hash) : name;
			return Object.FindObjectsOfType<Transform>()
				.Where(t => PathOf(t) == name || PathOf(t).EndsWith("/" + name))
				.Select(t => t.gameObject)
				.Skip(index)
				.FirstOrDefault();
		}

		public static string PathOf(Transform transform)
		{
			return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
		}

		// The path, with #N when other active objects before it have the same path.
		private static string Named(Transform transform)
		{
			string path = PathOf(transform);
			int before = Object.FindObjectsOfType<Transform>().TakeWhile(t => t != transform).Count(t => PathOf(t) == path);
			return before == 0 ? path : path + "#" + (before + 1);
		}

		// The screen as text: the open views and panels, then every active label's text and sprite's name.
		public static string Look()
		{
			var text = new System.Text.StringBuilder();
			text.AppendLine("scene: " + SceneManager.ActiveSceneName);
			foreach (var view in Object.FindObjectsOfType<UIView>().Where(v => v.IsShowing))
			{
				text.AppendLine("view: " + PathOf(view.transform));
			}

			foreach (var panel in Object.FindObjectsOfType<UiMenuPanel>())
			{
				text.AppendLine("panel: " + PathOf(panel.transform));
			}

			foreach (var button in Object.FindObjectsOfType<UIEventListener>().Select(b => b.transform).Concat(Object.FindObjectsOfType<UIButton>().Select(b => b.transform)))
			{
				text.AppendLine("button " + Named(button));
			}

			foreach (var label in Object.FindObjectsOfType<UILabel>().Where(l => l.enabled))
			{
				text.AppendLine("label " + Named(label.transform) + ": " + label.text);
			}

			foreach (var sprite in Object.FindObjectsOfType<UISprite>().Where(s => s.enabled))
			{
				text.AppendLine("sprite " + Named(sprite.transform) + ": " + sprite.spriteName);
			}

			return text.ToString();
		}
	}
}
