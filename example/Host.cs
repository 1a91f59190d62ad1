// The example's host: starts a scene and turns typed commands into the engine's input, frames and calls.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Seconds per simulated frame; every command that moves time steps Runtime.Frame by this much,
	/// so one second is 50 frames.
	/// </summary>
	public const float frame = 0.02f;
	static bool handheld;

	// Builds the scene and runs its first frame.
	public static void Start(string scene, bool onHandheld)
	{
		// Tap reads this to send touches on a handheld and mouse clicks on a desktop, and
		// SystemInfo gets the same device type.
		handheld = onHandheld;
		SystemInfo.deviceType = handheld ? DeviceType.Handheld : DeviceType.Desktop;
		Runtime.sceneBuilder = Scenes.Build;
		Runtime.LoadLevel(scene);
		Runtime.Frame(frame);
	}

	/// <summary>
	/// Runs one command line. key, call and collide are followed by one frame. tap and wait run
	/// their own frames. type, toggle and show run none, so only the next command that moves time
	/// lets the game react to them.
	/// </summary>
	public static void Do(string line)
	{
		// Runs of spaces give no empty words, so a blank line has no first word and returns at
		// once.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case null:
				return;
			case "tap":
				Tap(words.Skip(1).ToArray());
				return;
			case "key":
				Input.ReleaseKey(Enum.Parse<KeyCode>(words[1]));
				break;
			case "wait":
				// Seconds become a rounded count of frames: "wait 1.1" runs 55 frames.
				for (int i = (int)Math.Round(float.Parse(words[1]) / frame); i > 0; i--)
					Runtime.Frame(frame);
				return;
			case "call":
				// The words after the target are joined back into one argument, so "call
				// GameManager.OnSettingGame 2player" passes "2player".
				Call(words[1], string.Join(" ", words.Skip(2)));
				break;
			case "type":
				Find(words[1]).GetComponent<Text>().text = string.Join(" ", words.Skip(2));
				return;
			case "toggle":
				var toggle = Find(words[1]).GetComponent<Toggle>();
				toggle.isOn = !toggle.isOn;
				return;
			case "collide":
				Collide(Find(words[1]), Find(words[2]));
				break;
			case "show":
				Show();
				return;
			default:
				throw new ArgumentException("unknown command " + words[0]);
		}
		Runtime.Frame(frame);
	}

	/// <summary>
	/// Only active objects are found. A missing one stops the command with an ArgumentException.
	/// </summary>
	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

	// Names win over a world point: in a game, "tap 1 2" taps the balls 1 and 2 where they are.
	static void Tap(string[] names)
	{
		// The words are object names when every name is found or when there are not exactly two of
		// them. Only a pair with a missing name becomes a world point, so "tap 1 2" in the menu,
		// which has no such objects, taps (1, 2, 0).
		var points = names.All(n => GameObject.Find(n) != null) || names.Length != 2
			? names.Select(n => Find(n).transform.position).ToArray()
			: new[] { new Vector3(float.Parse(names[0]), float.Parse(names[1]), 0) };
		var screen = points.Select(p => Camera.main.WorldToScreenPoint(p)).ToArray();
		if (handheld)
		{
			// Every point goes in together as one frame's touches, so both players' taps land in
			// the same frame; a desktop clicks them one by one, with a frame each.
			Input.Touch(screen.Select(p => (Vector2)p).ToArray());
			Runtime.Frame(frame);
		}
		else
		{
			foreach (var p in screen)
			{
				Input.Click(p);
				Runtime.Frame(frame);
			}
		}
	}

	static void Call(string target, string argument)
	{
		var names = target.Split('.');
		// The script is the first component on an active object whose class name matches the part
		// before the dot. The part after it must name a public method, because GetMethod without
		// binding flags finds public members only.
		var script = Runtime.Scene().SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(b => b.GetType().Name == names[0])
			?? throw new ArgumentException("no active " + names[0]);
		var method = script.GetType().GetMethod(names[1]);
		// A method with one parameter gets the rest of the line as a string; any other method is
		// invoked without arguments.
		var result = method.Invoke(script, method.GetParameters().Length == 1 ? new object[] { argument } : null);
		if (result is IEnumerator routine)
			script.StartCoroutine(routine);
	}

	// A contact as the physics engine reports it: at the point between them, normal from other to go.
	static void Collide(GameObject go, GameObject other)
	{
		// Only x and y count for the normal. With go at (0, 0) and other at (0, -1), apart is (0,
		// 1), the normal is (0, 1) and the point is (0, -0.5). Two objects at one spot give a zero
		// magnitude and a NaN normal.
		var apart = go.transform.position - other.transform.position;
		apart.z = 0;
		go.SendMessage("OnCollisionEnter2D", new Collision2D
		{
			gameObject = other,
			contacts = new[] { new ContactPoint2D { point = (go.transform.position + other.transform.position) * 0.5f, normal = apart * (1 / apart.magnitude) } },
		});
	}

	static void Show()
	{
		foreach (var g in Runtime.Scene())
		{
			// Each ancestor found up the parent chain adds two spaces of indent.
			int depth = 0;
			for (var t = g.transform.parent; t != null; t = t.parent)
				depth++;
			var line = new string(' ', 2 * depth) + g.name;
			var text = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMesh>()?.text;
			if (text != null)
				line += " \"" + text + "\"";
			var toggle = g.GetComponent<Toggle>();
			if (toggle != null)
				line += toggle.isOn ? " [on]" : " [off]";
			var image = g.GetComponent<Image>();
			if (image != null)
				line += " " + image.color;
			// Positions are printed only for root objects off the origin, and never for the
			// camera.
			if (depth == 0 && g.transform.position.magnitude > 0 && g.GetComponent<Camera>() == null)
				line += " at " + g.transform.position;
			Console.WriteLine(line);
		}
	}
}
