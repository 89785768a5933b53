//Stand-in for the Unity engine (UnityEngine): a plain replacement of just the members that the
//game's scripts call, run by EngineHost.Host in place of the engine. Nothing is drawn or heard:
//renderers, animations and audio keep their state, and what they were asked to play.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EngineHost;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Host.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }

		//Active itself and under active parents
		internal bool inHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.inHierarchy); } }

		public void SetActive (bool value)
		{
			active = value;
		}

		//Awake is called as the component is added, as the engine does for an active object
		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			if (component is MonoBehaviour behaviour)
			{
				Host.Call (behaviour, "Awake");
			}
			return component;
		}

		public T GetComponent<T> () where T : class
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		internal IEnumerable<MonoBehaviour> scripts { get { return components.OfType<MonoBehaviour> (); } }

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Host.objects.Where (go => go.tag == tag && go.inHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () where T : class
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine (IEnumerator routine)
		{
			Host.Run (new Host.Timer { owner = this, routine = routine });
		}

		public void StartCoroutine (string methodName)
		{
			StartCoroutine ((IEnumerator) Host.Call (this, methodName));
		}

		public void Invoke (string methodName, float time)
		{
			Host.Schedule (new Host.Timer { owner = this, method = methodName }, time);
		}
	}

	//Positions add up through the parents; rotation is about z alone and not handed to children
	public class Transform : Component
	{
		public Vector3 localPosition;
		float angle;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform> ();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = world;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.AboutZ (angle); }
			set { angle = value.zDegrees; }
		}

		public Vector3 up { get { return Turn (0, 1); } }
		public Vector3 right { get { return Turn (1, 0); } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		//Moves along the local axes
		public void Translate (float x, float y, float z)
		{
			position = position + right * x + up * y + new Vector3 (0, 0, z);
		}

		public void Rotate (float xAngle, float yAngle, float zAngle)
		{
			angle += zAngle;
		}

		Vector3 Turn (float x, float y)
		{
			double radians = angle * Math.PI / 180.0;
			return new Vector3 ((float) (x * Math.Cos (radians) - y * Math.Sin (radians)), (float) (x * Math.Sin (radians) + y * Math.Cos (radians)), 0);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public Material material = new Material ();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	//Blank placeholder art
	public class Sprite : Object
	{
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	//Clips are not played: the last one asked for is kept
	public class Animation : Component
	{
		public string lastPlayed;

		public void Play (string animation)
		{
			lastPlayed = animation;
			Debug.Log ("Animation " + name + " : " + animation);
		}
	}

	public class Animator : Component
	{
		public string lastPlayed;

		public void Play (string stateName, int layer, float normalizedTime)
		{
			lastPlayed = stateName;
			Debug.Log ("Animator " + name + " : " + stateName);
		}
	}

	//Shown text is logged
	public class TextMesh : Component
	{
		string shown;
		public string text { get { return shown; } set { shown = value; Debug.Log ("TextMesh " + name + " : " + value); } }
	}

	public class TextAsset : Object
	{
		public readonly string text;

		public TextAsset (string text)
		{
			this.text = text;
		}
	}

	public class AudioClip : Object
	{
	}

	//No sound device here: the source keeps its clip, volume, loop and playing state, and the
	//one-shot clips it was asked to play
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public bool loop;
		public readonly List<AudioClip> oneShots = new List<AudioClip> ();
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
			Debug.Log ("AudioSource " + name + " : " + clip.name);
		}

		public void Stop ()
		{
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip oneShot)
		{
			oneShots.Add (oneShot);
			Debug.Log ("AudioSource " + name + " : " + oneShot.name);
		}
	}

	//The 2D collider that Physics2D hits: a box of this size about the object's position
	public class BoxCollider2D : Component
	{
		public Vector2 size = new Vector2 (1, 1);
	}

	public struct RaycastHit2D
	{
		public Transform transform;

		public static implicit operator bool (RaycastHit2D hit)
		{
			return hit.transform != null;
		}
	}

	public static class Physics2D
	{
		//Only the zero direction that the scripts use: the active collider that holds the point
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance)
		{
			foreach (GameObject go in Host.objects)
			{
				BoxCollider2D box = go.GetComponent<BoxCollider2D> ();
				Vector3 at = go.transform.position;
				if (box != null && go.inHierarchy && Math.Abs (origin.x - at.x) <= box.size.x / 2 && Math.Abs (origin.y - at.y) <= box.size.y / 2)
				{
					return new RaycastHit2D { transform = go.transform };
				}
			}
			return new RaycastHit2D ();
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild = true;

		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		//Set by the host
		public static RuntimePlatform platform;
		public static string persistentDataPath = Path.Combine (Path.GetTempPath (), "puzzle-game-data");

		public static void OpenURL (string url)
		{
			Host.urlsOpened.Add (url);
			Debug.Log ("Application.OpenURL : " + url);
		}
	}

	public enum KeyCode { None, Escape }

	//Input state that the host sets
	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		internal static bool buttonDown, button, buttonUp;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();

		public static bool GetKey (KeyCode key)
		{
			return keys.Contains (key);
		}

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && buttonDown;
		}

		public static bool GetMouseButton (int button)
		{
			return button == 0 && Input.button;
		}

		public static bool GetMouseButtonUp (int button)
		{
			return button == 0 && buttonUp;
		}
	}

	//One screen unit is one world unit, the camera at the origin
	public class Camera
	{
		public static readonly Camera main = new Camera ();

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			return position;
		}
	}

	//Kept in memory for the run
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue)
		{
			return ints.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			ints [key] = value;
		}
	}

	//Text resources ship beside the game's code as Resources/<path>.txt
	public static class Resources
	{
		public static Object Load (string path)
		{
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists (file) ? new TextAsset (File.ReadAllText (file)) : null;
		}
	}

	//Frame time that the host steps
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}

		public static float Range (float min, float max)
		{
			return min + (float) random.NextDouble () * (max - min);
		}
	}

	public static class Mathf
	{
		public const float PI = (float) Math.PI;

		public static float Abs (float value)
		{
			return Math.Abs (value);
		}

		public static float Sin (float value)
		{
			return (float) Math.Sin (value);
		}
	}
}
