// Stand-in for the Unity engine's services (UnityEngine): time, input, screen, camera, a point-pick in place of
// 2D physics, scenes, saved settings, resources, logging, web requests and the components the scripts use.
// It renders nothing: logs, sounds and vibration print one line each to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		// Game time stands still while timeScale is 0; real time does not.
		internal static void Advance(float seconds)
		{
			frameCount++;
			realtimeSinceStartup += seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	public enum TouchPhase
	{
		Began,
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// What the host feeds lasts one frame.
	public static class Input
	{
		static bool mouseDown;
		static KeyCode keyUp;
		static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetKeyUp(KeyCode key) => keyUp == key;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];

		public static void Click(Vector3 screenPosition)
		{
			mousePosition = screenPosition;
			mouseDown = true;
		}

		public static void Touch(params Vector2[] screenPositions) =>
			touches = screenPositions.Select(p => new Touch { position = p, phase = TouchPhase.Began }).ToArray();

		public static void ReleaseKey(KeyCode key) => keyUp = key;

		internal static void EndFrame()
		{
			mouseDown = false;
			keyUp = KeyCode.None;
			touches = new Touch[0];
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1536;
		public static int height { get; set; } = 2048;
	}

	public enum DeviceType
	{
		Handheld,
		Desktop,
	}

	public static class SystemInfo
	{
		public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
	}

	public static class Handheld
	{
		public static void Vibrate() => Console.WriteLine("vibrate");
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	// An orthographic camera looking down z.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main => Runtime.Scene().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		float unitsPerPixel => 2 * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position +
			new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);

		public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3((position.x - transform.position.x) / unitsPerPixel + Screen.width / 2f,
			(position.y - transform.position.y) / unitsPerPixel + Screen.height / 2f, position.z - transform.position.z);

		public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), direction = new Vector3(0, 0, 1) };
	}

	public class Collider2D : Behaviour
	{
		// How far the point lies from the collider's centre, in the xy plane.
		internal float DistanceTo(Vector2 point) => ((Vector3)point - (Vector3)(Vector2)transform.position).magnitude;

		internal virtual bool OverlapPoint(Vector2 point) => false;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override bool OverlapPoint(Vector2 point) =>
			DistanceTo(point) <= radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y));
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public struct ContactPoint2D
	{
		public Vector2 point, normal;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public ContactPoint2D[] contacts;
	}

	// No physics is simulated: a ray along the camera's view (a zero-length 2D direction) picks the active
	// collider under its origin, the one whose centre is nearest where several hold it.
	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
		{
			collider = Runtime.Scene().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.OverlapPoint(origin))
				.OrderBy(c => c.DistanceTo(origin)).FirstOrDefault(),
		};
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) => Runtime.levelToLoad = name;
	}

	// Kept in a file of key=value lines, so values last from one start to the next.
	public static class PlayerPrefs
	{
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		public static string path
		{
			get => file;
			set
			{
				file = value;
				values = null;
			}
		}

		static Dictionary<string, int> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key) => Values.TryGetValue(key, out var v) ? v : 0;

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	// Finds PATH.* under the Resources folder beside the program: a .png is a Sprite, a .wav an AudioClip,
	// a .prefab an empty prefab object.
	public static class Resources
	{
		public static Object Load(string path)
		{
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null)
				return null;
			var found = Path.GetExtension(file) switch
			{
				".png" => new Sprite(),
				".wav" => new AudioClip(),
				_ => (Object)Runtime.MakePrefab(new GameObject()),
			};
			found.name = Path.GetFileName(path);
			return found;
		}

		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	// A form post through HttpClient, which honours http_proxy. It is sent and answered at once, so the
	// answer is there when the coroutine that yields it goes on, a frame later.
	public class WWW
	{
		public string error { get; }
		public string text { get; } = "";

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
				var content = new ByteArrayContent(postData);
				foreach (var header in headers)
					content.Headers.TryAddWithoutValidation(header.Key, header.Value);
				using var response = client.PostAsync(url, content).Result;
				text = response.Content.ReadAsStringAsync().Result;
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	// Prints the clip's name each time it plays; a looping clip plays on until it stops.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }

		// Starts the clip from its beginning, whether it was playing or not.
		public void Play()
		{
			Console.WriteLine("sound: " + clip?.name);
			isPlaying = loop;
		}

		public void Stop() => isPlaying = false;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
