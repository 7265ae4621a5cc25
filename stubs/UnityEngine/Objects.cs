// Stand-in for Unity's object model: objects, game objects, components, transforms, behaviours and
// the components the game uses. Nothing is drawn, simulated or heard; the state is kept as Unity keeps it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get => objectName; set => objectName = value; }

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object other) => other is Object o && this == o;
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Here original must be a GameObject, or the cast throws. Unity also accepts a component,
		/// clones its game object and returns the matching component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject clone = ((GameObject)(Object)original).Clone(null);
			clone.name = original.name + "(Clone)";
			if (clone.activeInHierarchy) Frame.WakeTree(clone);
			return (T)(Object)clone;
		}

		public static void Destroy(Object obj) { if (obj is not null) Frame.doomed.Add(obj); }
		/// <summary>
		/// An empty body. In Unity the object survives a scene load, but here Frame.Reset kills
		/// every object anyway.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Frame.objects.Add(this);
		}

		void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (activeInHierarchy) Frame.Wake(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return null;
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parentTransform is null || transform.parentTransform.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Frame.WakeTree(this);
		}

		// Copies the object, its components and children as Unity serializes them: public fields,
		// with lists and arrays made anew; everything else keeps its initializer.
		internal GameObject Clone(Transform parent)
		{
			GameObject c = new GameObject(name);
			c.active = active;
			if (parent is not null) c.transform.Link(parent);
			c.transform.localPosition = transform.localPosition;
			c.transform.localRotation = transform.localRotation;
			c.transform.localScale = transform.localScale;
			foreach (Component s in components)
			{
				if (s is Transform || s.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(s.GetType(), true);
				// Unity also copies private fields marked SerializeField and makes fresh copies of
				// nested serializable objects. Here only public fields are copied, and references
				// other than arrays and generic lists are shared with the original.
				foreach (FieldInfo f in s.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object v = f.GetValue(s);
					if (v is Array a) v = a.Clone();
					else if (v is IList && v.GetType().IsGenericType) v = Activator.CreateInstance(v.GetType(), v);
					f.SetValue(n, v);
				}
				if (n is Renderer r) r.material = new Material(r.material);
				c.Attach(n);
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Clone(c.transform);
			return c;
		}

		// Ends this object, its components and its children; called at the end of a frame.
		internal void Kill()
		{
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
			transform.Link(null);
			Frame.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = this };
			c.Step();
			if (!c.done) Frame.coroutines.Add(c);
			return c;
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal object waitingFor;

		internal bool Ready() => waitingFor is Coroutine c ? c.done : waitingFor is not float until || Time.timeSinceLevelLoad >= until;

		internal void Step()
		{
			if (!routine.MoveNext()) { done = true; return; }
			object y = routine.Current;
			waitingFor = y is WaitForSeconds w ? Time.timeSinceLevelLoad + w.seconds : y is Coroutine ? y : null;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void Link(Transform p)
		{
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
		}

		public Transform parent { get => parentTransform; set => SetParent(value); }

		// Keeps the world position, rotation and scale, as Unity does by default.
		public void SetParent(Transform p)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Link(p);
			position = pos;
			rotation = rot;
			localScale = p is null ? scale : new Vector3(scale.x / p.lossyScale.x, scale.y / p.lossyScale.y, scale.z / p.lossyScale.z);
		}

		public Vector3 position
		{
			get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
			set
			{
				if (parentTransform is null) { localPosition = value; return; }
				Vector3 v = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), s = parentTransform.lossyScale;
				localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;
	}

	public class Material
	{
		public Color color = Color.white;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material() { }
		public Material(Material source) { color = source.color; floats = new Dictionary<string, float>(source.floats); }
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		// A unit mesh at the object's world position, scaled by its lossyScale.
		public Bounds bounds
		{
			get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))); }
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;

		/// <summary>
		/// Unity returns the first enabled camera tagged MainCamera. This stub takes the first
		/// enabled camera on an active object, whatever its tag.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject o in Frame.objects.ToArray())
				{
					Camera c = o.GetComponent<Camera>();
					if (c is not null && c.enabled && o.activeInHierarchy) return c;
				}
				return null;
			}
		}

		float HalfWidth => orthographicSize * Screen.width / Screen.height;

		// Orthographic: the ray starts on the camera's plane and runs along its forward axis.
		public Ray ScreenPointToRay(Vector3 p)
		{
			Transform t = transform;
			Vector3 o = t.position + t.right * ((p.x / Screen.width * 2 - 1) * HalfWidth) + t.up * ((p.y / Screen.height * 2 - 1) * orthographicSize);
			return new Ray(o, t.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3((Vector3.Dot(d, transform.right) / HalfWidth + 1) / 2 * Screen.width,
				(Vector3.Dot(d, transform.up) / orthographicSize + 1) / 2 * Screen.height, Vector3.Dot(d, transform.forward));
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
		public LightShadows shadows;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, spatialBlend;
		public bool loop, ignoreListenerPause;
		public bool isPlaying { get; private set; }
		public float time;
		public void Play() { isPlaying = true; time = 0; }
		public void Pause() => isPlaying = false;

		// Time runs by deltaTime × pitch while playing; the source stops at the clip's end unless it loops.
		internal void Advance()
		{
			if (!isPlaying || clip is null) return;
			time += Time.deltaTime * pitch;
			if (time < clip.length) return;
			if (loop) time %= clip.length;
			else { isPlaying = false; time = 0; }
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}
}
