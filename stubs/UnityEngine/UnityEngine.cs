// Stand-in for the Unity engine and the LeanTween library: only what src/ calls, and the frame loop (Engine.Frame) that the example and the tests drive.
using System.Collections;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public class Transform
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public class GameObject
	{
		public Transform transform = new();
		readonly List<Component> components = new();

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			Engine.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Camera : Component
	{
		/// <summary>
		/// Gives the first Camera ever added, whether enabled or not, unlike Unity, which gives the
		/// first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault();
	}

	public class MonoBehaviour : Component
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.Step(new Coroutine { routine = routine });
		public void StopCoroutine(Coroutine routine) => Engine.routines.Remove(routine);
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal object wait;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 s, unlike Unity, where deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime => 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new();
		public static void SetString(string key, string value) => values[key] = value;
		public static string GetString(string key) => values.GetValueOrDefault(key) as string ?? "";
		public static void SetInt(string key, int value) => values[key] = value;
		/// <summary>
		/// Does nothing, and values live only in this process's memory, unlike Unity, which writes
		/// PlayerPrefs to disk so they last between runs.
		/// </summary>
		public static void Save() { }
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
	}

	public class WWW
	{
		static readonly HttpClient client = new();
		public string text, error;
		internal readonly Task done;

		public WWW(string url) { done = Get(url); }

		async Task Get(string url)
		{
			try
			{
				var answer = await client.GetAsync(url);
				text = await answer.Content.ReadAsStringAsync();
				if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
		}

		public static string EscapeURL(string s) => Uri.EscapeDataString(s);
	}

	public static class Engine
	{
		internal static readonly List<Component> components = new();
		internal static readonly List<Coroutine> routines = new();
		internal static readonly List<LTDescr> tweens = new();
		static readonly List<Component> fresh = new();

		internal static void Add(Component component)
		{
			components.Add(component);
			fresh.Add(component);
			Call(component, "Awake");
		}

		static void Call(Component component, string name) => component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);

		internal static Coroutine Step(Coroutine coroutine)
		{
			if (coroutine.routine.MoveNext())
			{
				coroutine.wait = coroutine.routine.Current;
				routines.Add(coroutine);
			}
			return coroutine;
		}

		public static bool Frame()
		{
			var starting = fresh.ToArray();
			fresh.Clear();
			foreach (var component in starting) Call(component, "Start");
			// FixedUpdate runs exactly once per Frame and Update is never called, unlike Unity,
			// which may run FixedUpdate zero or more times per frame and calls Update every frame.
			foreach (var component in components.ToArray()) Call(component, "FixedUpdate");
			foreach (var coroutine in routines.ToArray())
			{
				bool ready = coroutine.wait switch
				{
					WaitForSeconds wait => (wait.seconds -= Time.deltaTime) < 1e-4f,
					WWW www => www.done.IsCompleted,
					_ => true
				};
				if (ready && routines.Remove(coroutine)) Step(coroutine);
			}
			foreach (var tween in tweens.ToArray()) tween.Update();
			return routines.Count + tweens.Count > 0;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class PointerEventData { }
}

public class LTDescr
{
	internal Transform transform;
	internal Vector3 from, to;
	internal float time, passed;
	Action onComplete;

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	internal void Update()
	{
		bool end = (passed += Time.deltaTime) > time - 1e-4f;
		float k = end ? 1 : passed / time;
		transform.localScale = new Vector3(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k, from.z + (to.z - from.z) * k);
		if (!end) return;
		Engine.tweens.Remove(this);
		onComplete?.Invoke();
	}
}

public static class LeanTween
{
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		var tween = new LTDescr { transform = gameObject.transform, from = gameObject.transform.localScale, to = to, time = time };
		Engine.tweens.Add(tween);
		return tween;
	}
}
