// Stand-in for the Unity engine, a host these machines lack: time, input, resources and level loading as src/ calls
// them, and Host, the engine's side (frames, the mouse, the levels), for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		private static readonly List<(float due, int frame, MonoBehaviour owner, IEnumerator routine)> routines = new();
		private static int frame;
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static bool mouseDown;

		/// <summary>
		/// Advances game time by seconds times Time.timeScale, runs Update on the enabled behaviours of active
		/// objects, then the Invokes and coroutines that are due.
		/// </summary>
		public static void Frame(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (GameObject go in scene.ToArray())
				foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
					if (go.active && behaviour && behaviour.enabled)
						behaviour.Send("Update");
			foreach (var waiting in routines.Where(r => r.frame < frame && r.due <= Time.time).ToArray())
			{
				routines.Remove(waiting);
				if (waiting.owner)
					Step(waiting.owner, waiting.routine);
			}
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add((Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame, owner, routine));
		}

		/// <summary>
		/// Empties the world: no objects, nothing waiting, time 0 at scale 1, the mouse up.
		/// </summary>
		public static void Reset()
		{
			scene.Clear();
			routines.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			mouseDown = false;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);

		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Input
	{
		public static bool GetMouseButton(int button) => button == 0 && Host.mouseDown;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Resources
	{
		private static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>
		/// A .prefab file gives a GameObject outside the scene with a MeshRenderer; any other file a Texture.
		/// </summary>
		public static Object Load(string path)
		{
			if (!assets.TryGetValue(path, out Object asset))
			{
				string file = Directory.GetFiles(root, "*", SearchOption.AllDirectories)
					.FirstOrDefault(f => Path.ChangeExtension(Path.GetRelativePath(root, f), null) == path);
				if (file != null && file.EndsWith(".prefab"))
				{
					GameObject prefab = new GameObject(Path.GetFileName(path));
					Host.scene.Remove(prefab);
					prefab.AddComponent<MeshRenderer>();
					asset = prefab;
				}
				else
					asset = file == null ? null : new Texture { name = path };
				assets[path] = asset;
			}
			return asset;
		}

		public static Object Load(string path, Type type) => Load(path) is Object asset && type.IsInstanceOfType(asset) ? asset : null;
	}

	public static class Application
	{
		public static void LoadLevel(string name)
		{
			foreach (GameObject go in Host.scene.Where(go => !go.kept).ToArray())
				Object.Destroy(go);
			Host.levels[name]();
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}
}
