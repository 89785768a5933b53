using System.IO;
using System.Linq;
using Billing;
using EngineHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

//Each test starts a new, empty engine and store, with a saved-data folder of its own
public abstract class EngineTest
{
	protected EngineTest ()
	{
		Host.Reset ();
		Store.Reset ();
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
	}

	//Names of the sound effects played, in order
	protected static string[] Sounds ()
	{
		return AudioMgr.audioMgr.GetComponent<AudioSource> ().oneShots.Select (clip => clip.name).ToArray ();
	}

	protected static void AssertAt (float x, float y, Vector3 position)
	{
		Assert.Equal (x, position.x, 3);
		Assert.Equal (y, position.y, 3);
	}
}
