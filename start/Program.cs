//The start: does the host's part that Unity plays, and no more. It opens a scene by name (Hub, Shop
//or Puzzle), then steps frames on the input given:
//  tap X Y | drag X1 Y1 X2 Y2 | escape | press Method | wait SECONDS | platform Android|IPhonePlayer
//"press" is a UI button press: the screen's public method that the button's OnClick names.
using System;
using System.Globalization;
using UnityEngine;
using EngineHost;

public static class Program
{
	public static int Main (string[] args)
	{
		MonoBehaviour screen;
		switch (args.Length > 0 ? args [0] : "")
		{
			case "Hub": screen = Scenes.Hub (); break;
			case "Shop": screen = Scenes.Shop (); break;
			case "Puzzle": screen = Scenes.Puzzle ("puzzle01"); break;
			default:
				Console.Error.WriteLine ("usage: Hub|Shop|Puzzle [tap X Y] [drag X1 Y1 X2 Y2] [escape] [press Method] [wait SECONDS] [platform NAME]");
				return 2;
		}

		for (int i = 1; i < args.Length; i++)
		{
			switch (args [i])
			{
				case "tap": Host.Tap (Number (args [++i]), Number (args [++i])); break;
				case "drag": Host.Drag (Number (args [++i]), Number (args [++i]), Number (args [++i]), Number (args [++i]), 10); break;
				case "escape": Host.Key (KeyCode.Escape); break;
				case "press":
					Console.WriteLine ("> press " + args [++i]);
					Host.Frame ();
					screen.GetType ().GetMethod (args [i]).Invoke (screen, null);
					Host.Frame ();
					break;
				case "wait": Host.Wait (Number (args [++i])); break;
				case "platform": Application.platform = Enum.Parse<RuntimePlatform> (args [++i]); break;
				default: Console.Error.WriteLine ("unknown input: " + args [i]); return 2;
			}
		}
		Host.Frame ();
		return 0;
	}

	static float Number (string text)
	{
		return float.Parse (text, CultureInfo.InvariantCulture);
	}
}
