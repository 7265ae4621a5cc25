// Stand-in for Unity's static services: maths, random numbers, time, screen, log, application,
// PlayerPrefs, resources, screen capture, physics ray casts, input and the immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180;
		public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static float Cos(float f) => MathF.Cos(f);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => min >= max ? min : random.Next(min, max);
		/// <summary>
		/// NextDouble never returns 1, so this never gives max, while Unity's float Range can
		/// return max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float maximumDeltaTime = 1f / 3;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1080 by 1920 here; Unity reports the real screen or window size.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "block-puzzle");
		/// <summary>Host member: whether Quit was called since the last Frame.Reset.</summary>
		public static bool QuitCalled { get; internal set; }
		/// <summary>
		/// Only sets the flag, while Unity's Quit ends the player.
		/// </summary>
		public static void Quit() => QuitCalled = true;
		/// <summary>
		/// Only logs the URL, which Unity would open.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	/// <summary>
	/// Kept as "key=value" lines in a file in persistentDataPath, read and written on each call.
	/// </summary>
	public static class PlayerPrefs
	{
		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, int> Read() => !System.IO.File.Exists(File) ? new Dictionary<string, int>() :
			System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));

		public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int v) ? v : defaultValue;

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll() => System.IO.File.Delete(File);
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>
		/// Finds only assets registered with Add, not files in Resources folders as Unity does; an
		/// unknown path gives null in both.
		/// </summary>
		public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object o) ? o as T : null;

		/// <summary>Host member: registers an asset; a registered object takes no part in frames.</summary>
		public static void Add(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject go) Frame.objects.Remove(go);
		}
	}

	public static class ScreenCapture
	{
		// There is no renderer: the capture is a blank white PNG of the screen's size.
		public static void CaptureScreenshot(string filename)
		{
			byte[] row = new byte[Screen.width + 1];
			Array.Fill(row, (byte)255, 1, Screen.width);
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
				for (int y = 0; y < Screen.height; y++) z.Write(row);
			byte[] header = new byte[13];
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, Screen.width);
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), Screen.height);
			header[8] = 8;
			Directory.CreateDirectory(Application.persistentDataPath);
			using FileStream f = System.IO.File.Create(Path.Combine(Application.persistentDataPath, filename));
			f.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(f, "IHDR", header);
			Chunk(f, "IDAT", pixels.ToArray());
			Chunk(f, "IEND", new byte[0]);
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
			}
			byte[] n = new byte[4];
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(n, data.Length);
			s.Write(n);
			s.Write(body);
			System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(n, ~crc);
			s.Write(n);
		}
	}

	public static class Physics
	{
		// Every enabled collider on an active object that the ray enters at a distance of 0 or more,
		// each a unit box at the object's world position scaled by its lossyScale. A box that the
		// ray starts inside is not hit.
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject o in Frame.objects.ToArray())
			{
				Collider c = o.GetComponent<Collider>();
				if (c is null || !c.enabled || !o.activeInHierarchy) continue;
				Vector3 p = o.transform.position, s = o.transform.lossyScale;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				float[] origin = { ray.origin.x - p.x, ray.origin.y - p.y, ray.origin.z - p.z };
				float[] dir = { ray.direction.x, ray.direction.y, ray.direction.z }, half = { Math.Abs(s.x) / 2, Math.Abs(s.y) / 2, Math.Abs(s.z) / 2 };
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(dir[i]) < 1e-7f)
					{
						if (Math.Abs(origin[i]) > half[i]) far = float.NegativeInfinity;
						continue;
					}
					float a = (-half[i] - origin[i]) / dir[i], b = (half[i] - origin[i]) / dir[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near <= far && near >= 0) hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(near), distance = near });
			}
			return hits.ToArray();
		}
	}

	public static class Input
	{
		static bool mouseHeld;
		static readonly HashSet<string> held = new HashSet<string>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount => touches.Length;
		/// <summary>
		/// Only button 0 can read as held here, while Unity reports the other mouse buttons too.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetButton(string name) => held.Contains(name);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

		/// <summary>Host members: the pointer, named buttons, one-frame key presses and touches.</summary>
		public static void SetMouse(Vector3 position, bool buttonHeld) { mousePosition = position; mouseHeld = buttonHeld; }
		public static void SetButton(string name, bool isHeld) { if (isHeld) held.Add(name); else held.Remove(name); }
		public static void PressKey(KeyCode key) => keysDown.Add(key);
		public static void SetTouches(params Touch[] current) => touches = current;

		internal static void Clear()
		{
			SetMouse(Vector3.zero, false);
			held.Clear();
			keysDown.Clear();
			touches = new Touch[0];
		}
	}

	public static class GUI
	{
		/// <summary>Host member: what the last GUI pass drew (GUI rects count y from the top).</summary>
		public static readonly List<(Rect rect, string text, bool button)> Drawn = new List<(Rect, string, bool)>();

		public static bool Button(Rect position, string text)
		{
			Drawn.Add((position, text, true));
			Vector3 m = Input.mousePosition;
			return Frame.mouseWentDown && position.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		/// <summary>
		/// Returns the text unchanged, so typing never edits it, unlike Unity's TextArea, which
		/// returns the edited text.
		/// </summary>
		public static string TextArea(Rect position, string text)
		{
			Drawn.Add((position, text, false));
			return text;
		}
	}
}
