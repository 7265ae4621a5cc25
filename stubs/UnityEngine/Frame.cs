// Host side of the engine stand-in (not Unity's): runs frames and resets the scene, as Unity's
// player loop does. Messages (Awake, Start, Update, OnGUI, OnMouseDown, OnMouseUp) are found by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Frame
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool mouseWentDown;
		static bool mouseWasHeld;
		static GameObject pressed;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		static void Send(Component c, string message)
		{
			Type type = c.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				messages[(type, message)] = m;
			}
			try { m?.Invoke(c, null); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
		}

		internal static void Wake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			Send(c, "Awake");
		}

		internal static void WakeTree(GameObject o)
		{
			foreach (Component c in o.components.ToArray()) Wake(c);
			foreach (Transform child in o.transform.children.ToArray()) if (child.gameObject.activeSelf) WakeTree(child.gameObject);
		}

		static IEnumerable<Behaviour> Live() => objects.ToArray().Where(o => o.activeInHierarchy && !o.destroyed)
			.SelectMany(o => o.components.ToArray()).OfType<Behaviour>().Where(b => b.enabled && !b.destroyed);

		/// <summary>One frame of 1/60 s, capped by Time.maximumDeltaTime.</summary>
		public static void Run()
		{
			// Every frame lasts exactly 1/60 s here, unlike Unity, where deltaTime is the measured
			// frame time. The cap matters only if maximumDeltaTime is set below 1/60.
			Time.deltaTime = Math.Min(1f / 60, Time.maximumDeltaTime);
			Time.timeSinceLevelLoad += Time.deltaTime;

			bool held = Input.GetMouseButton(0);
			mouseWentDown = held && !mouseWasHeld;
			bool wentUp = !held && mouseWasHeld;
			mouseWasHeld = held;
			if (mouseWentDown && Camera.main is Camera cam)
			{
				RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition));
				pressed = hits.Length == 0 ? null : hits.OrderBy(h => h.distance).First().collider.gameObject;
				foreach (Component c in pressed?.components.ToArray() ?? new Component[0]) Send(c, "OnMouseDown");
			}
			if (wentUp && pressed)
				foreach (Component c in pressed.components.ToArray()) Send(c, "OnMouseUp");

			foreach (Behaviour b in Live().Where(b => !b.started).ToArray()) { b.started = true; Send(b, "Start"); }
			foreach (Behaviour b in Live().Where(b => b.started).ToArray()) if (b.enabled && !b.destroyed) Send(b, "Update");

			foreach (Coroutine c in coroutines.ToArray())
			{
				// Only destruction ends a coroutine here. Unity also stops a behaviour's
				// coroutines when its game object is deactivated, but in this stub they keep
				// stepping.
				if (c.owner.destroyed || c.owner.gameObject.destroyed) c.done = true;
				else if (c.Ready()) c.Step();
				if (c.done) coroutines.Remove(c);
			}

			foreach (GameObject o in objects.ToArray()) if (o.activeInHierarchy) o.GetComponent<AudioSource>()?.Advance();

			GUI.Drawn.Clear();
			foreach (Behaviour b in Live().ToArray()) Send(b, "OnGUI");

			foreach (Object o in doomed.ToArray())
			{
				if (o is GameObject go) go.Kill();
				else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
				else o.destroyed = true;
			}
			doomed.Clear();
			Input.keysDown.Clear();
			mouseWentDown = false;
		}

		/// <summary>Unloads everything for a fresh scene: objects, assets, coroutines, time, input, GUI record, quit flag.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects.ToArray()) o.Kill();
			foreach (Object a in Resources.assets.Values) if (a is GameObject go) go.Kill(); else a.destroyed = true;
			Resources.assets.Clear();
			objects.Clear();
			doomed.Clear();
			coroutines.Clear();
			Time.timeSinceLevelLoad = 0;
			Time.maximumDeltaTime = 1f / 3;
			Input.Clear();
			mouseWasHeld = mouseWentDown = false;
			pressed = null;
			GUI.Drawn.Clear();
			Application.QuitCalled = false;
		}
	}
}
