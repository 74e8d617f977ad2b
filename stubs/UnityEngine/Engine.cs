// Stands in for the Unity engine: the frame loop, coroutines, scene loading, input, physics and the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The stand-in's own frame loop, which the Player runs in Unity's place.
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static string[] scenes = new string[0];
		public static Action<string> build;
		public static string loaded;
		internal static AsyncOperation pending;
		static double time;
		static List<Routine> routines = new List<Routine>();

		class Routine
		{
			public IEnumerator steps;
			public double resumeAt;
			public bool endOfFrame;
		}

		// Drops every object of the old scene and has the Player's builder make the new one.
		public static void Load(string scene)
		{
			pending = null;
			objects.Clear();
			routines.Clear();
			loaded = scene;
			build(scene);
		}

		public static void Frame()
		{
			time += Time.deltaTime;
			Each("Start");
			Each("Update");
			foreach (Routine r in routines.Where(r => !r.endOfFrame && r.resumeAt <= time).ToList())
				Step(r);
			Each("LateUpdate");
			foreach (Routine r in routines.Where(r => r.endOfFrame).ToList())
				Step(r);
			if (pending != null && pending.allowSceneActivation)
				Load(pending.scene);
			Input.keys.Clear();
			Input.touches.Clear();
		}

		// Start runs once for components not yet started; the other methods only for started ones.
		static void Each(string method)
		{
			foreach (MonoBehaviour b in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
			{
				if (b.gameObject.activeInHierarchy && b.started != (method == "Start"))
				{
					b.started = true;
					Call(b, method);
				}
			}
		}

		internal static void Call(MonoBehaviour b, string method)
		{
			try
			{
				b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}

		internal static void Run(IEnumerator steps)
		{
			Routine r = new Routine { steps = steps };
			routines.Add(r);
			Step(r);
		}

		// null and WWW resume in the next frame, WaitForSeconds once its time has passed.
		static void Step(Routine r)
		{
			if (!r.steps.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			object wait = r.steps.Current;
			r.endOfFrame = wait is WaitForEndOfFrame;
			r.resumeAt = time + (wait is WaitForSeconds w ? w.seconds : 1e-6);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WaitForEndOfFrame { }

	public static class Time
	{
		public static float deltaTime = 0.017f;
	}

	public class AsyncOperation
	{
		internal string scene;
		public bool allowSceneActivation = true;
		public float progress => allowSceneActivation ? 1 : 0.9f;
	}

	public static class Application
	{
		public static string dataPath => Directory.GetCurrentDirectory();
		public static int loadedLevel => Array.IndexOf(Engine.scenes, Engine.loaded);

		public static void LoadLevel(string name) => LoadLevelAsync(name);
		public static void LoadLevel(int index) => LoadLevel(Engine.scenes[index]);
		public static AsyncOperation LoadLevelAsync(string name) => Engine.pending = new AsyncOperation { scene = name };
	}

	// Reads a file:// URL at once; no other scheme is served.
	public class WWW
	{
		public Texture2D texture;
		public string error;

		public WWW(string url)
		{
			string path = url.Replace("file://", "");
			try
			{
				File.ReadAllBytes(path);
				texture = new Texture2D(1, 1) { name = Path.GetFileName(path) };
			}
			catch (IOException e)
			{
				error = e.Message;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public enum FullScreenMovieControlMode { Hidden }

	// The phone's film player is a device: the stand-in prints the film's name.
	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => Console.WriteLine("film " + path);
	}

	public enum KeyCode { Space, Return, I, R }

	public enum TouchPhase { Began }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// The Player fills keys and touches for one frame.
	public static class Input
	{
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static List<Touch> touches = new List<Touch>();

		public static int touchCount => touches.Count;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static Touch GetTouch(int index) => index < touches.Count ? touches[index] : throw new ArgumentException("Index out of bounds.");
	}

	public static class Screen
	{
		public static int width = 1280, height = 720, sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public struct LayerMask
	{
		// Unity's built-in layers; the Player adds the project's own.
		public static List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

		public static int NameToLayer(string layerName) => layers.IndexOf(layerName);
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public class Camera : Component
	{
		// A 60° vertical view over the whole screen.
		public Ray ScreenPointToRay(Vector2 point)
		{
			float half = MathF.Tan(MathF.PI / 6);
			Vector3 d = new Vector3((2 * point.x / Screen.width - 1) * half * Screen.width / Screen.height, (2 * point.y / Screen.height - 1) * half, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public class SphereCollider : Component
	{
		public float radius = 0.5f;
	}

	// Physics knows sphere colliders alone.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

		// The nearest active sphere that the ray enters within maxDistance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float nearest = maxDistance;
			foreach (SphereCollider c in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<SphereCollider>()).Where(c => c))
			{
				Vector3 toCentre = c.transform.position - origin;
				float along = Vector3.Dot(toCentre, d);
				Vector3 miss = toCentre - d * along;
				float square = c.radius * c.radius - Vector3.Dot(miss, miss);
				float enter = along - MathF.Sqrt(square);
				// A ray that only grazes the sphere does not enter it.
				if (square > 0 && enter >= 0 && enter <= nearest)
				{
					nearest = enter;
					hitInfo.transform = c.transform;
				}
			}
			return hitInfo.transform;
		}
	}
}
