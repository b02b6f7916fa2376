// A plain stand-in for the Unity engine, the scripts' host: only what src/ and stubs/ call.
// The host loads a scene with new GameObject(...) and plays each frame with Engine.Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Engine
	{
		class Routine { public IEnumerator e; public float until; public int frame; }
		static List<Routine> routines = new List<Routine>();
		static int frame;

		public static void Clear()
		{
			GameObject.scene.Clear();
			routines.Clear();
			Time.time = 0;
		}

		// Start for behaviours not yet started, Update, the coroutines whose wait is over; then time moves on.
		public static void Frame()
		{
			foreach (MonoBehaviour b in Live().Where(b => !b.started).ToList())
			{
				b.started = true;
				Call(b, "Start", null);
			}
			foreach (MonoBehaviour b in Live().ToList())
				Call(b, "Update", null);
			foreach (Routine r in routines.ToList())
				if (frame > r.frame && Time.time >= r.until)
					Step(r);
			Input.touches.Clear();
			Input.keysDown.Clear();
			Time.time += 0.1f;
			frame++;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled);
		}

		internal static bool Call(object target, string method, object value)
		{
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return false;
			try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}

		static void Report(Exception e)
		{
			Debug.Log(e.GetType().Name + ": " + e.Message);
		}

		internal static void StartCoroutine(IEnumerator e)
		{
			Routine r = new Routine { e = e };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			bool more = false;
			try { more = r.e.MoveNext(); }
			catch (Exception e) { Report(e); }
			if (!more)
			{
				routines.Remove(r);
				return;
			}
			// Only WaitForSeconds delays; a WaitForEndOfFrame or any other yielded value resumes
			// on a later frame, while Unity resumes WaitForEndOfFrame at the end of the same
			// frame.
			WaitForSeconds wait = r.e.Current as WaitForSeconds;
			r.until = wait == null ? 0 : Time.time + wait.seconds;
			r.frame = frame;
		}
	}

	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Only a GameObject is removed here, at once; a component passed in stays, while Unity
		/// destroys components too, after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject.scene.Remove(obj as GameObject);
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			scene.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return scene.FirstOrDefault(g => g.activeSelf && g.name == name);
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool found = false;
			foreach (Component c in components.ToList())
				found |= Engine.Call(c, methodName, value);
			if (!found)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		/// <summary>
		/// Coroutines keep running in Engine whatever becomes of this behaviour, while Unity stops
		/// them when its object is deactivated or destroyed; nothing is returned to stop one by.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Time
	{
		/// <summary>
		/// Moves by a fixed 0.1 on each Engine.Frame, unlike Unity, where it follows real time
		/// between frames.
		/// </summary>
		public static float time { get; internal set; }
	}

	public static class Random
	{
		public static int Range(int min, int max) { return System.Random.Shared.Next(min, max); }
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	// Set by the host for one frame.
	public static class Input
	{
		public static List<Touch> touches = new List<Touch>();
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public struct Touch
	{
		public TouchPhase phase;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		/// <summary>
		/// Any index other than 0 or 1 gives z here, while Unity throws for an index outside 0 to
		/// 2.
		/// </summary>
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The first active object with any Camera counts here, enabled or not; Unity takes the
		/// first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return GameObject.scene.Where(g => g.activeSelf).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

		// Screen points are world x and y; the ray runs along z.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x, position.y, 0), new Vector3(0, 0, 1));
		}
	}

	// A box round center.
	public class Collider : Component
	{
		public Vector3 center, size;

		internal bool Hit(Ray ray, ref float nearest)
		{
			float enter = 0, exit = nearest;
			for (int i = 0; i < 3; i++)
			{
				float low = (center[i] - size[i] / 2 - ray.origin[i]) / ray.direction[i];
				float high = (center[i] + size[i] / 2 - ray.origin[i]) / ray.direction[i];
				enter = Math.Max(enter, Math.Min(low, high));
				exit = Math.Min(exit, Math.Max(low, high));
			}
			if (enter > exit)
				return false;
			nearest = enter;
			return true;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			foreach (GameObject g in GameObject.scene.Where(g => g.activeSelf))
			{
				Collider c = g.GetComponent<Collider>();
				if (c != null && c.Hit(ray, ref maxDistance))
					hitInfo.collider = c;
			}
			return hitInfo.collider != null;
		}
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	// A clip queued after the playing one starts when that has run its length.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		string playing, queued;
		float started;

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

		/// <summary>
		/// The switch is immediate here, with no fade, unlike Unity's CrossFade.
		/// </summary>
		public void CrossFade(string animation)
		{
			playing = animation;
			queued = null;
			started = Time.time;
		}

		public void CrossFadeQueued(string animation) { queued = animation; }

		public bool IsPlaying(string name)
		{
			// A queued clip takes over only when IsPlaying is asked, while in Unity it starts by
			// itself.
			if (queued != null && Time.time >= started + clips[playing].length)
			{
				started += clips[playing].length;
				playing = queued;
				queued = null;
			}
			return playing == name;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float started = float.NegativeInfinity;
		public bool isPlaying { get { return Time.time < started + clip.length; } }

		public void Play()
		{
			started = Time.time;
			Debug.Log("Audio: plays " + clip.name);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// The Resources folder copied beside the program, unless the host or a test points it at another.
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path, Type systemTypeInstance)
		{
			DirectoryInfo dir = new DirectoryInfo(Path.Combine(folder, Path.GetDirectoryName(path)));
			FileInfo file = dir.Exists ? dir.GetFiles(Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			// Any type but TextAsset gives null in this stub, unlike Unity, which loads other
			// asset kinds too.
			if (file == null || systemTypeInstance != typeof(TextAsset))
				return null;
			return new TextAsset { text = File.ReadAllText(file.FullName) };
		}

		public static void UnloadUnusedAssets() { }
	}

	public static class Application
	{
		static string dataPath = Path.Combine(Path.GetTempPath(), "persistentData");
		/// <summary>
		/// Fixed to Android here, unlike Unity, where it reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;

		// A folder the stand-in makes, unless the host or a test sets another.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		// As on a phone: a blank placeholder PNG under persistentDataPath.
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR42mNgAAAAAgAB5Sfe/AAAAABJRU5ErkJggg=="));
			Debug.Log("Screen captured to " + path);
		}

		/// <summary>
		/// Only logs here; Unity hands the URL to the device to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Opens " + url); }
	}

	// A file:// URL is read at once; one that can't be read gives empty bytes and an error.
	public class WWW
	{
		public byte[] bytes = new byte[0];
		public string error;

		public WWW(string url)
		{
			try { bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
			catch (Exception e) { error = e.Message; }
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		internal object instance;
		internal AndroidJavaObject(object instance) { this.instance = instance; }
		/// <summary>
		/// Empty here; Unity releases the Java reference.
		/// </summary>
		public void Dispose() { }

		public T Call<T>(string methodName, params object[] args) { return Result<T>(Invoke(instance.GetType(), instance, methodName, args)); }

		internal static object Invoke(Type type, object target, string methodName, object[] args)
		{
			return type.GetMethod(methodName).Invoke(target, args.Select(a => a is AndroidJavaObject j ? j.instance : a).ToArray());
		}

		// As JNI does: an object comes back wrapped, a string or number as it is.
		internal static T Result<T>(object value)
		{
			return (T)(typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(value) : value);
		}
	}

	// Reaches the stand-in class whose full C# name is the Java class's name, as JNI would.
	public class AndroidJavaClass : AndroidJavaObject
	{
		Type type;

		public AndroidJavaClass(string className) : base(null)
		{
			type = typeof(AndroidJavaClass).Assembly.GetType(className, true);
		}

		public void CallStatic(string methodName, params object[] args) { Invoke(type, null, methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Invoke(type, null, methodName, args)); }

		public T GetStatic<T>(string fieldName) { return Result<T>(type.GetField(fieldName).GetValue(null)); }
	}
}
