using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
	/// <summary>
	/// The player's typed input, one command a line: type PATH TEXT, click PATH [right], key KEYCODE,
	/// wait SECONDS, show [PATH], quit. PATH is the hierarchy path from a root, e.g.
	/// Canvas/Login/LoginButton; a PATH with spaces given to type is written in double quotes.
	/// </summary>
	public static class Commands
	{
		// Applies one command; false when the program is to end.
		public static bool Run(string line, TextWriter output)
		{
			line = line.Trim();
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
			try
			{
				switch (command)
				{
					case "":
						break;
					case "type":
						Type(rest, output);
						break;
					case "click":
						bool right = rest.EndsWith(" right");
						GameObject target = Find(right ? rest.Substring(0, rest.Length - 6) : rest, output);
						if (target != null) Engine.Click(target, right ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left);
						break;
					case "key":
						if (Enum.TryParse(rest, true, out KeyCode key))
						{
							Engine.PressKey(key);
							Engine.Step();
							Engine.Step();
						}
						else output.WriteLine("error: unknown key: " + rest);
						break;
					case "wait":
						if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Run(seconds);
						else output.WriteLine("error: not a number of seconds: " + rest);
						break;
					case "show":
						Show(rest, output);
						break;
					case "quit":
						return false;
					default:
						output.WriteLine("error: unknown command: " + command);
						break;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		// Focuses the field as a click would, sets its text (its change event fires) and ends the edit.
		static void Type(string rest, TextWriter output)
		{
			string path, text;
			if (rest.StartsWith("\""))
			{
				int end = rest.IndexOf('"', 1);
				path = end < 0 ? rest.Substring(1) : rest.Substring(1, end - 1);
				text = end < 0 ? string.Empty : rest.Substring(end + 1).TrimStart();
			}
			else
			{
				int space = rest.IndexOf(' ');
				path = space < 0 ? rest : rest.Substring(0, space);
				text = space < 0 ? string.Empty : rest.Substring(space + 1);
			}
			GameObject target = Find(path, output);
			if (target == null) return;
			InputField field = target.GetComponent<InputField>();
			if (field == null || !field.interactable)
			{
				output.WriteLine("error: no InputField taking text at " + path);
				return;
			}
			Engine.Click(target);
			field.text = text;
			field.onEndEdit.Invoke(field.text);
		}

		static GameObject Find(string path, TextWriter output)
		{
			GameObject found = GameObject.Find("/" + path);
			if (found == null) output.WriteLine("error: no active object at " + path);
			return found;
		}

		// Prints each active Text under PATH, or under every root, as "path: text".
		static void Show(string path, TextWriter output)
		{
			var roots = new List<Transform>();
			if (path.Length > 0)
			{
				GameObject target = Find(path, output);
				if (target == null) return;
				roots.Add(target.transform);
			}
			else
			{
				foreach (Transform t in Object.FindObjectsOfType<Transform>())
					if (t.parent == null) roots.Add(t);
			}
			foreach (Transform root in roots) Show(root, output);
		}

		static void Show(Transform t, TextWriter output)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Text text in t.GetComponents<Text>())
				if (text.enabled) output.WriteLine(PathOf(t) + ": " + text.text.Replace("\n", "\\n"));
			foreach (Transform child in t) Show(child, output);
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}
	}
}
