//Stand-in for Unity's UI, event system and scene manager (UnityEngine.UI, UnityEngine.EventSystems,
//UnityEngine.SceneManagement): the members that the game's scripts call.
using EngineHost;

namespace UnityEngine.UI
{
	public class Button : Component
	{
		public bool interactable = true;
	}

	//Shown text is logged
	public class Text : Component
	{
		string shown;
		public string text { get { return shown; } set { shown = value; Debug.Log ("Text " + name + " : " + value); } }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static readonly EventSystem current = new EventSystem ();

		//The host says when the pointer is over a UI element
		public bool IsPointerOverGameObject ()
		{
			return Host.pointerOverUI;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	//Scenes are not written: the scene asked for is recorded and logged
	public static class SceneManager
	{
		public static void LoadScene (string sceneName)
		{
			Host.scenesLoaded.Add (sceneName);
			Debug.Log ("SceneManager.LoadScene : " + sceneName);
		}
	}
}
