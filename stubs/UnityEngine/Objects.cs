// Stand-in for the Unity engine, a host these machines lack: the scene objects and components that src/ calls,
// written from those calls. Host.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

		/// <summary>
		/// This casts to GameObject, so any other Object throws here, while Unity also clones
		/// components and assets.
		/// </summary>
		public static Object Instantiate(Object original) => Instantiate(original, ((GameObject)original).transform.position, Quaternion.identity);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only this object's own components are copied. Objects parented below it are not
			// cloned, unlike Unity, which copies the whole hierarchy.
			GameObject from = (GameObject)original, copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
			copy.transform.position = position;
			foreach (Component component in from.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				if (clone is Renderer renderer)
					renderer.material = new Material(renderer.material);
				copy.Attach(clone);
			}
			return copy;
		}

		/// <summary>
		/// Removal is immediate and takes only a GameObject. Unity delays destruction to the end of
		/// the frame and also destroys single components.
		/// </summary>
		public static void Destroy(Object obj)
		{
			foreach (GameObject go in ((GameObject)obj).Tree().ToArray())
			{
				go.destroyed = true;
				go.components.ForEach(component => component.destroyed = true);
				Host.scene.Remove(go);
			}
		}

		public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).kept = true;

		public static Object[] FindObjectsOfType(Type type)
		{
			Component[] found = Host.scene.Where(go => go.active).SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}
	}

	public class GameObject : Object
	{
		public string tag;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, kept;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.scene.Add(this);
		}

		public Renderer renderer => GetComponent<Renderer>();

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

		public T[] GetComponentsInChildren<T>() => Tree().SelectMany(go => go.components.OfType<T>()).ToArray();

		public static GameObject FindGameObjectWithTag(string tag) => Host.scene.FirstOrDefault(go => go.active && go.tag == tag);

		/// <summary>
		/// This flag covers only this object and sends only Awake. Unity also sends OnEnable and
		/// Start and deactivates children through activeInHierarchy.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			if (value)
				components.ToList().ForEach(Wake);
		}

		internal Component Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (active)
				Wake(component);
			return component;
		}

		private static void Wake(Component component)
		{
			if (!component.awake)
			{
				component.awake = true;
				component.Send("Awake");
			}
		}

		/// <summary>
		/// This object and every scene object below it through Transform.parent.
		/// </summary>
		internal IEnumerable<GameObject> Tree() => Host.scene.Where(go =>
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t == transform)
					return true;
			return false;
		});
	}

	public class Component : Object
	{
		internal bool awake;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal void Send(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

		public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);

		private IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Send(methodName);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Transform parent;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material(null);
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Color color = new Color(1, 1, 1, 1);

		public Material(Material source)
		{
			if (source != null)
			{
				textures = new Dictionary<string, Texture>(source.textures);
				color = source.color;
			}
		}

		public Texture mainTexture
		{
			get { return textures.GetValueOrDefault("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetTexture(string name, Texture texture) => textures[name] = texture;
	}

	public class Texture : Object
	{
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute;
		/// <summary>
		/// isPlaying stays true after Play whatever the clip's length. In Unity a clip that is not
		/// looping stops at its end.
		/// </summary>
		public bool isPlaying { get; private set; }
		private bool paused;

		public void Play() => (isPlaying, paused) = (true, false);

		public void Pause() => (isPlaying, paused) = (false, paused || isPlaying);

		/// <summary>
		/// Plays again only a source that Pause stopped.
		/// </summary>
		public void UnPause() => (isPlaying, paused) = (isPlaying || paused, false);
	}
}
