// The host's part, as a short text player: it puts the named scripts of src/ on one game object, plays
// frames from typed commands and prints what each frame drew. The art and the scenes are not in this
// project: each public Texture2D field gets a blank texture named after the field, each GUISkin field a
// blank skin.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Player {

	public static void Main(string[] args) {
		Play(args, Console.In, Console.Out);
	}

	public static void Play(string[] scripts, TextReader input, TextWriter output) {
		GameObject scene = Load(scripts);
		Show(scene, output);
		string line;
		while ((line = input.ReadLine()) != null) {
			string[] word = line.Trim().Split(' ', 2);
			string rest = word.Length > 1 ? word[1] : "";
			try {
				switch (word[0]) {
				case "wait":
					for (int i = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Time.deltaTime); i > 0; i--)
						scene.Frame();
					break;
				case "click":
					GUI.click = rest;
					scene.Frame();
					if (GUI.click != null)
						Application.events.Add("no such button: " + rest);
					GUI.click = null;
					break;
				case "type":
					string[] field = rest.Split(' ', 2);
					GUI.typed[int.Parse(field[0])] = field.Length > 1 ? field[1] : "";
					scene.Frame();
					break;
				case "toggle":
					GUI.flips.Add(int.Parse(rest));
					scene.Frame();
					if (GUI.flips.Remove(int.Parse(rest)))
						Application.events.Add("no such button: " + rest);
					break;
				case "key":
					GUI.key = Enum.Parse<KeyCode>(rest);
					scene.Frame();
					break;
				case "load":
					scene = Load(rest.Split(' '));
					break;
				case "quit":
					if (!scene.Quit())
						return;
					Application.events.Add("quit cancelled");
					break;
				default:
					Application.events.Add("unknown command: " + line);
					break;
				}
			} catch (Exception e) when (e is FormatException || e is ArgumentException) {
				Application.events.Add("bad command: " + line);
			}
			Show(scene, output);
		}
	}

	static GameObject Load(string[] scripts) {
		GameObject scene = new GameObject();
		foreach (string name in scripts) {
			Type type = typeof(pubvar).Assembly.GetType(name);
			if (type == null || !type.IsSubclassOf(typeof(MonoBehaviour))) {
				Application.events.Add("no such script: " + name);
				continue;
			}
			Component script = scene.AddComponent(type);
			foreach (FieldInfo f in type.GetFields())
				if (f.FieldType == typeof(Texture2D))
					f.SetValue(script, new Texture2D { name = f.Name });
				else if (f.FieldType == typeof(GUISkin))
					f.SetValue(script, new GUISkin());
		}
		scene.Begin();
		return scene;
	}

	// Plays a fresh frame and prints what it drew, then what happened since the last print.
	static void Show(GameObject scene, TextWriter output) {
		scene.Frame();
		foreach (string line in GUI.screen)
			output.WriteLine(line);
		foreach (string e in Application.events)
			output.WriteLine("* " + e);
		Application.events.Clear();
		output.WriteLine();
	}
}
