// The start: does the engine player's part. It registers a builder for each level, loads the main
// menu and runs frames while it reads commands, one a line, from standard input:
// tap NAME, drag NAME NAME ..., up, swipe left|right, key Escape, wait SECONDS, look.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program {

	static void Main() {
		Boot();
		string line;
		// Stops when a script calls Application.Quit or standard input ends; a command already
		// running finishes, but Frames runs no further frame after quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Do(line);
	}

	public static void Boot() {
		// Fixes the culture so that wait reads 0.5 with a dot, and positions and colours print
		// with dots on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Engine.Begin("1_MainMenu");
	}

	static void Frames(int count) {
		// Ends early once quit is set, so a long wait after Application.Quit runs no more frames.
		for (int i = 0; i < count && !Engine.quit; i++)
			Engine.Frame();
	}

	// Where the active object of that name is on the screen.
	static bool Point(string name, out Vector3 point) {
		GameObject o = GameObject.Find(name);
		point = Vector3.zero;
		if (o == null) {
			Console.WriteLine("No active object " + name);
			return false;
		}
		// The z, the depth, is cleared so that mouse positions stay on the screen plane and
		// compare equal in drag.
		point = Camera.main.WorldToScreenPoint(o.transform.position);
		point.z = 0;
		return true;
	}

	public static void Do(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Vector3 point;
		float seconds;
		if (words.Length == 0)
			return;
		if (words[0] == "tap" && words.Length == 2) {
			if (!Point(words[1], out point))
				return;
			// Held for one frame, so GetMouseButtonDown is true in it, then released, so
			// GetMouseButtonUp is true in the next frame.
			Input.mousePosition = point;
			Input.mouseHeld = true;
			Frames(1);
			Input.mouseHeld = false;
			Frames(1);
		} else if (words[0] == "drag" && words.Length > 1) {
			List<Vector3> points = new List<Vector3>();
			for (int i = 1; i < words.Length; i++) {
				// One unknown name abandons the whole drag before the button is pressed.
				if (!Point(words[i], out point))
					return;
				points.Add(point);
			}
			// Presses at the first point and moves at most 0.25 screen units a frame through each
			// point in turn; going from (0,0) to (1,0) takes four frames. The button stays held
			// until up.
			Input.mousePosition = points[0];
			Input.mouseHeld = true;
			Frames(1);
			foreach (Vector3 target in points)
				while (Input.mousePosition != target) {
					Vector3 step = target - Input.mousePosition;
					Input.mousePosition += step.magnitude > 0.25f ? step.normalized * 0.25f : step;
					Frames(1);
				}
		} else if (words[0] == "up") {
			Input.mouseHeld = false;
			// The release is reported in the first of these frames.
			Frames(2);
		} else if (words[0] == "swipe" && words.Length == 2 && (words[1] == "left" || words[1] == "right")) {
			float way = words[1] == "left" ? -25 : 25;
			for (int i = 0; i <= 5; i++) {
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == 5 ? TouchPhase.Ended : TouchPhase.Moved;
				// Touches last one frame, so one is set for each frame: a left swipe puts x at
				// 200, 175, 150, 125 and 100, and ends at 100.
				Input.touches = new Touch[] { new Touch { phase = phase, position = new Vector2(200 + way * Math.Min(i, 4), 100) } };
				Frames(1);
			}
		} else if (words[0] == "key" && words.Length == 2 && words[1] == "Escape") {
			// Cleared at the end of the frame, so GetKeyDown sees it only once.
			Input.key = KeyCode.Escape;
			Frames(1);
		} else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out seconds)) {
			// At 60 frames a second, wait 1.5 runs 90 frames; a negative time runs none.
			Frames((int)Math.Round(seconds / Time.deltaTime));
		} else if (words[0] == "look") {
			Look();
		} else {
			Console.WriteLine("Unknown command: " + line);
		}
	}

	// The level, then each active object that shows or plays something, and the GUI labels.
	static void Look() {
		Console.WriteLine("Look: " + Application.loadedLevelName);
		foreach (GameObject o in Engine.objects) {
			if (!o.activeInHierarchy)
				continue;
			string shows = "";
			if (o.GetComponent<TextMesh>() != null)
				shows += " text \"" + o.GetComponent<TextMesh>().text + "\"";
			SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
			if (sprite != null)
				shows += " sprite " + (sprite.sprite == null ? "none" : sprite.sprite.name) + " " + sprite.color + " order " + sprite.sortingOrder;
			else if (o.renderer != null && o.renderer.material.mainTexture != null)
				shows += " texture " + o.renderer.material.mainTexture.name + " " + o.renderer.material.color;
			if (o.audio != null && o.audio.isPlaying)
				shows += " plays";
			if (shows != "")
				Console.WriteLine(o.name + " " + o.transform.position + shows);
		}
		// Only the labels drawn by OnGUI in the last frame, because Frame clears the list before
		// each OnGUI pass.
		foreach (string label in GUI.labels)
			Console.WriteLine("GUI label \"" + label + "\"");
	}
}
