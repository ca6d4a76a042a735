// A stand-in for the Unity engine, not Unity: the frame loop that the Unity player runs,
// time, scenes and the log. The host (the start, the tests) builds the scenes and calls Engine.RunFrame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> live = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();

		// A left click at this screen pixel, given by the host for the next frame
		public static Vector2? click;

		// A prefab is an asset, not a scene object: it gets no messages and is not found
		public static void MakePrefab(GameObject prefab)
		{
			live.Remove(prefab);
			foreach (Transform child in prefab.transform.children)
			{
				MakePrefab(child.gameObject);
			}
		}

		static List<MonoBehaviour> Behaviours() { return live.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList(); }

		public static void RunFrame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();

			// Objects made during Start start in this frame too
			List<MonoBehaviour> starting;
			while ((starting = Behaviours().Where(b => !b.started && b.enabled).ToList()).Count > 0)
			{
				foreach (MonoBehaviour b in starting)
				{
					b.started = true;
					Call(b, "Start");
				}
			}

			foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.enabled))
			{
				Call(b, "Update");
			}

			Physics.Step(Time.deltaTime);

			// IMGUI: a Layout pass before each event, the click's event first
			List<EventType> passes = new List<EventType> { EventType.Layout, EventType.Repaint };
			if (click.HasValue)
			{
				passes.InsertRange(0, new[] { EventType.Layout, EventType.MouseDown });
			}
			foreach (EventType pass in passes)
			{
				GUI.BeginPass(pass, click);
				foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled))
				{
					GUI.ResetState();
					Call(b, "OnGUI");
				}
			}
			click = null;

			foreach (KeyValuePair<Object, float> due in destroys.Where(d => d.Value <= Time.time).ToList())
			{
				destroys.Remove(due);
				DestroyNow(due.Key);
			}

			string scene = SceneManager.requested;
			if (scene != null)
			{
				SceneManager.requested = null;
				foreach (GameObject go in live.ToList())
				{
					DestroyNow(go);
				}
				destroys.Clear();
				SceneManager.scenes[scene]();
			}
		}

		internal static void Call(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && !b.destroyed)
			{
				method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList())
				{
					DestroyNow(child.gameObject);
				}
				go.transform.parent = null;
				live.Remove(go);
				go.components.ForEach(c => c.destroyed = true);
			}
			else if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
			}
			if (!ReferenceEquals(obj, null))
			{
				obj.destroyed = true;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

		// No renderer: nothing to draw on
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// What each scene holds, built by the host (there are no scene files)
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string requested;

		// At the end of the frame, as in Unity
		public static void LoadScene(string sceneName) { requested = sceneName; }
	}
}
