// The start: does the engine's part. Builds the two scenes, runs the frame loop and plays the
// game from commands typed one a line on standard input (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length == 3 && args[0] == "--make-gamedata")
		{
			MakeGameData.Run(args[1], args[2]);
			return 0;
		}
		string save = "save";
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--save") save = args[i + 1];
		Application.persistentDataPath = Path.GetFullPath(save);
		Directory.CreateDirectory(Application.persistentDataPath);
		Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		Engine.RegisterScene(LevelManager.LOADING_SCREEN, LoadingScene.Build);
		Engine.RegisterScene(LevelManager.GAME, GameScene.Build);
		Application.LoadLevel(LevelManager.LOADING_SCREEN);

		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (words[0] == "quit") break;
			try { Run(words); }
			catch (Exception e) { Console.WriteLine("host: " + e.Message); }
		}
		// The game hears that it quits; its own threads (network time) end with the player, as on a device.
		Engine.Quit();
		Environment.Exit(0);
		return 0;
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static void Run(string[] words)
	{
		switch (words[0])
		{
			case "wait": Engine.Advance(Number(words[1])); break;
			case "sleep": Thread.Sleep((int)(Number(words[1]) * 1000)); Engine.Step(); break;
			case "pause": Engine.Pause(true); Engine.Step(); break;
			case "resume": Engine.Pause(false); Engine.Step(); break;
			case "tap": Touch(words[1], 0, 0, 0); break;
			case "hold": Touch(words[1], Number(words[2]), 0, 0); break;
			case "drag": Touch(words[1], 0.5f, Number(words[2]), Number(words[3])); break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
				Engine.KeyDown(key); Engine.Step(); Engine.KeyUp(key); Engine.Step();
				break;
			case "click":
				Button button = Find(words[1]).GetComponent<Button>();
				if (!button.Press()) Console.WriteLine("host: " + words[1] + " can't be pressed");
				Engine.Step();
				break;
			case "screen": Screen(); break;
			default: Console.WriteLine("host: unknown command " + words[0]); break;
		}
	}

	/// <summary>
	/// A finger down where the main camera shows the object, held for the given seconds while it moves
	/// by the given screen pixels, then lifted.
	/// </summary>
	static void Touch(string name, float seconds, float dx, float dy)
	{
		GameObject target = Find(name);
		BoxCollider box = target.GetComponent<BoxCollider>();
		Vector3 world = box != null ? box.bounds.center : target.transform.position;
		Vector3 start = Camera.main.WorldToScreenPoint(world);
		// As the event system does: a finger down on a UI object selects it and is over UI until lifted.
		bool ui = target.GetComponent<RectTransform>() != null;
		EventSystem.current.SetSelectedGameObject(ui ? target : null);
		EventSystem.current.pointerOverGameObject = ui;
		Engine.TouchDown(0, new Vector2(start.x, start.y));
		Engine.Step();
		int frames = Math.Max(1, (int)Math.Round(seconds * Engine.FrameRate));
		for (int i = 1; i <= frames; i++)
		{
			Engine.TouchMove(0, new Vector2(start.x + dx * i / frames, start.y + dy * i / frames));
			Engine.Step();
		}
		Engine.TouchUp(0);
		Engine.Step();
		EventSystem.current.pointerOverGameObject = false;
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	/// <summary>
	/// An active object by its path from the root, or by the end of its path; PATH#N is the Nth (from 0)
	/// of the objects with that path, in the order the screen lists them.
	/// </summary>
	static GameObject Find(string path)
	{
		int hash = path.LastIndexOf('#'), n = 0;
		if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n)) path = path.Substring(0, hash);
		var active = Engine.Objects.Where(g => g.activeInHierarchy).ToList();
		GameObject found = active.Where(g => PathOf(g.transform) == path).ElementAtOrDefault(n)
			?? active.Where(g => ("/" + PathOf(g.transform)).EndsWith("/" + path)).ElementAtOrDefault(n);
		if (found == null) throw new Exception("no active object " + path);
		return found;
	}

	static void Screen()
	{
		foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy).ToList())
		{
			Text text = g.GetComponent<Text>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
				Console.WriteLine("text " + PathOf(g.transform) + ": " + text.text.Replace("\n", " | "));
			Button button = g.GetComponent<Button>();
			if (button != null)
				Console.WriteLine("button " + PathOf(g.transform) + (button.CanBePressed() ? " [can press]" : " [can't press]"));
			Slider slider = g.GetComponent<Slider>();
			if (slider != null)
				Console.WriteLine("slider " + PathOf(g.transform) + ": " + slider.value + "/" + slider.maxValue);
			UILabel label = g.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text))
				Console.WriteLine("text " + PathOf(g.transform) + ": " + label.text);
			// A panel's animator opens it while its IsOpen bool is set, as the open and close clips do.
			Animator animator = g.GetComponent<Animator>();
			if (animator != null && animator.GetBool("IsOpen"))
				Console.WriteLine("open " + PathOf(g.transform));
			foreach (AudioSource source in g.GetComponents<AudioSource>().Where(s => s.enabled && s.isPlaying))
				Console.WriteLine("sound " + PathOf(g.transform) + ": " + source.clip.name + " volume " + source.volume.ToString("0.##", CultureInfo.InvariantCulture));
		}
		Camera camera = Camera.main;
		if (camera != null)
			Console.WriteLine("camera " + PathOf(camera.transform) + ": " + string.Join(" ", new[] { camera.transform.position.x, camera.transform.position.y,
				camera.orthographicSize }.Select(v => v.ToString("0.##", CultureInfo.InvariantCulture))));
	}
}
