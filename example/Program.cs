// The host's part of the engine: loads "Splash", runs frames in real time and passes the
// player's typed taps. Commands, one a line: tap [PATH], look [PATH], wait SECONDS, quit.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	/// <summary>Starts the engine afresh with the two scenes and loads "Splash" in the first frame.</summary>
	public static void Start() {
		Engine.Reset();
		Engine.AddScene("Splash", Scenes.Splash);
		Engine.AddScene("GameBoard", Scenes.GameBoard);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");
	}

	/// <summary>
	/// Queues a tap on the first active object whose path ends with path and that takes taps, or
	/// on empty space when path is empty. False when nothing takes it.
	/// </summary>
	public static bool Tap(string path) {
		GameObject target = null;
		if (path != "") {
			target = Engine.Active().FirstOrDefault(o => EndsWith(o, path) && TakesTaps(o));
			if (target == null) {
				return false;
			}
		}
		Engine.Tap(target);
		return true;
	}

	/// <summary>The first active object whose hierarchy path ends with path.</summary>
	public static GameObject Find(string path) {
		return Engine.Active().FirstOrDefault(o => EndsWith(o, path));
	}

	/// <summary>The screen as text: each active object under path (all when empty), indented.</summary>
	public static string Look(string path) {
		var text = new StringBuilder();
		IEnumerable<GameObject> tops = path == "" ? Engine.Roots.Where(o => o.activeSelf) : new[] { Find(path) }.Where(o => o != null);
		foreach (GameObject top in tops) {
			Describe(top, 0, text);
		}
		return text.Length > 0 ? text.ToString() : "Nothing active at " + path + "\n";
	}

	static void Describe(GameObject obj, int depth, StringBuilder text) {
		var shown = new List<string> { obj.name };
		if (!obj.transform.position.Equals(default(Vector3))) {
			shown.Add("at " + obj.transform.position);
		}
		SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
		if (sprite != null) {
			shown.Add(sprite.enabled ? "sprite " + ColorName(sprite.color) : "sprite hidden");
		}
		string words = obj.GetComponent<Text>()?.text ?? obj.GetComponent<TextMesh>()?.text;
		if (!string.IsNullOrEmpty(words)) {
			shown.Add("\"" + words.Replace("\n", " | ") + "\"");
		}
		Sprite image = obj.GetComponent<Image>()?.sprite;
		if (image != null) {
			shown.Add("image " + image.texture.width + "x" + image.texture.height);
		}
		Animator animator = obj.GetComponent<Animator>();
		if (animator != null) {
			shown.AddRange(animator.bools.Select(b => b.Key + "=" + b.Value));
			if (animator.fired.Count > 0) {
				shown.Add("last " + animator.fired.Last());
			}
		}
		if (TakesTaps(obj)) {
			shown.Add("[tap]");
		}
		text.Append(new string(' ', depth * 2)).AppendLine(string.Join(", ", shown));
		foreach (Transform child in obj.transform.children.Where(c => c.gameObject.activeSelf)) {
			Describe(child.gameObject, depth + 1, text);
		}
	}

	/// <summary>A palette colour by its index, the empty tile's colour as "blank", else its values.</summary>
	static string ColorName(Color color) {
		int index = Array.FindIndex(GlobalVariables.COLORS, c => c.r == color.r && c.g == color.g && c.b == color.b);
		Color blank = GlobalVariables.DEFAULT_COLOR;
		return index >= 0 ? "colour " + index : color.Equals(blank) ? "blank" : color.ToString();
	}

	static bool EndsWith(GameObject obj, string path) {
		string full = obj.name;
		for (Transform parent = obj.transform.parent; parent != null; parent = parent.parent) {
			full = parent.name + "/" + full;
		}
		return full == path || full.EndsWith("/" + path);
	}

	static bool TakesTaps(GameObject obj) {
		return obj.GetComponent<BoxCollider2D>()?.enabled == true || obj.GetComponent<Button>() != null;
	}

	static void Main() {
		Start();
		var lines = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) {
				lines.Add(line);
			}
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		float waitUntil = 0f;
		while (true) {
			Thread.Sleep(16);
			double now = clock.Elapsed.TotalSeconds;
			Engine.Frame((float)(now - last));
			last = now;

			// One command a frame at most, so that a tap is taken before the next command is read.
			if (Time.time < waitUntil) {
				continue;
			}
			if (!lines.TryTake(out string command)) {
				if (lines.IsCompleted) {
					return;
				}
				continue;
			}
			string[] words = command.Trim().Split(' ', 2);
			string argument = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0]) {
				case "tap":
					if (!Tap(argument)) {
						Console.WriteLine("Nothing took the tap at " + argument);
					}
					break;
				case "look":
					Console.Write(Look(argument));
					break;
				case "wait":
					waitUntil = Time.time + float.Parse(argument);
					break;
				case "quit":
					return;
				case "":
					break;
				default:
					Console.WriteLine("Commands: tap [PATH], look [PATH], wait SECONDS, quit");
					break;
			}
		}
	}
}
