//Stand-in for the Unity engine's host loop: the part that the engine itself plays around the scripts.
//It keeps the scene's objects, calls Awake, Start and Update as the engine would, runs coroutines
//and Invoke on the frame time that it steps (never the wall clock), holds the input it is given,
//and records each scene asked for and each URL opened.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace EngineHost
{
	public static class Host
	{
		public const float FrameTime = 1.0f / 60.0f;

		public static readonly List<string> scenesLoaded = new List<string> ();
		public static readonly List<string> urlsOpened = new List<string> ();
		public static bool pointerOverUI;

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Timer> timers = new List<Timer> ();
		static double now;
		static int frame;

		//A coroutine, or a method that Invoke names, waiting for its time
		internal class Timer
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string method;
			public double due;
			public int frame;
		}

		//A new, empty engine
		public static void Reset ()
		{
			objects.Clear ();
			timers.Clear ();
			scenesLoaded.Clear ();
			urlsOpened.Clear ();
			PlayerPrefs.ints.Clear ();
			Input.keys.Clear ();
			Input.buttonDown = Input.button = Input.buttonUp = false;
			Application.platform = RuntimePlatform.LinuxPlayer;
			pointerOverUI = false;
			now = 0;
		}

		//One frame: Start for scripts not yet started, Update for all, then the timers that are due
		public static void Frame ()
		{
			frame++;
			now += FrameTime;
			Time.deltaTime = Time.smoothDeltaTime = FrameTime;
			MonoBehaviour[] scripts = objects.Where (go => go.inHierarchy).SelectMany (go => go.scripts).ToArray ();
			foreach (MonoBehaviour script in scripts.Where (s => !s.started))
			{
				script.started = true;
				Call (script, "Start");
			}
			foreach (MonoBehaviour script in scripts)
			{
				Call (script, "Update");
			}
			foreach (Timer timer in timers.Where (t => t.due <= now + 1e-6 && t.frame < frame).ToArray ())
			{
				timers.Remove (timer);
				Run (timer);
			}
		}

		public static void Wait (float seconds)
		{
			Debug.Log ("> wait " + seconds + " s");
			for (double end = now + seconds - 1e-6; now < end;)
			{
				Frame ();
			}
		}

		public static void Press (float x, float y)
		{
			Debug.Log ("> press at " + x + ", " + y);
			Input.mousePosition = new Vector3 (x, y, 0);
			Input.buttonDown = Input.button = true;
			Frame ();
			Input.buttonDown = false;
		}

		public static void Release ()
		{
			Debug.Log ("> release");
			Input.button = false;
			Input.buttonUp = true;
			Frame ();
			Input.buttonUp = false;
		}

		public static void Tap (float x, float y)
		{
			Press (x, y);
			Release ();
		}

		//Press, move in even steps a frame apart, release
		public static void Drag (float fromX, float fromY, float toX, float toY, int steps)
		{
			Press (fromX, fromY);
			for (int i = 1; i <= steps; i++)
			{
				Input.mousePosition = new Vector3 (fromX + (toX - fromX) * i / steps, fromY + (toY - fromY) * i / steps, 0);
				Frame ();
			}
			Release ();
		}

		//Held for one frame
		public static void Key (KeyCode key)
		{
			Debug.Log ("> key " + key);
			Input.keys.Add (key);
			Frame ();
			Input.keys.Remove (key);
		}

		//Steps a coroutine to its next yield, or calls the invoked method; inactive owners stop
		internal static void Run (Timer timer)
		{
			if (!timer.owner.gameObject.inHierarchy)
			{
				return;
			}
			if (timer.routine == null)
			{
				Call (timer.owner, timer.method);
			}
			else if (timer.routine.MoveNext ())
			{
				WaitForSeconds wait = timer.routine.Current as WaitForSeconds;
				Schedule (timer, wait == null ? 0 : wait.seconds);
			}
		}

		internal static void Schedule (Timer timer, float delay)
		{
			timer.due = now + delay;
			timer.frame = frame;
			timers.Add (timer);
		}

		//Calls a script's method by name, private or inherited, as the engine does
		internal static object Call (MonoBehaviour script, string methodName)
		{
			for (System.Type type = script.GetType (); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				if (method != null)
				{
					try
					{
						return method.Invoke (script, null);
					}
					catch (TargetInvocationException e)
					{
						ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
					}
				}
			}
			return null;
		}
	}
}
