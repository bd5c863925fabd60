// The start: does Unity's part. Loads a scene (default Cover), runs frames at 30 a second of game time and
// reads typed lines on standard input, the stand-in for the touch screen:
//   tap NAME | key NAME | wait SECONDS | screen | menu NAME ITEM | hold NAME SECONDS | gui TEXT | inspect NAME | pick NAME ITEM | quit
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// With no argument the program starts in the "Cover" scene.
		string scene = args.Length > 0 ? args[0] : "Cover";
		EngineLoop.Reset(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BusParking"));
		// Scenes must be registered before LoadScene, or the name has no builder and the scene
		// loads empty.
		Scenes.Register();
		EngineLoop.LoadScene(scene);
		// One frame runs so the new scene's scripts have started before the first command is read.
		EngineLoop.Frame();
		string line;
		// The loop stops on a quit request from the game, at the end of input (ReadLine returns
		// null) or when Command returns false.
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Command(line.Trim(), Console.Out)) break;
		}
		return 0;
	}

	/// <summary>Runs one typed command; false ends the program.</summary>
	public static bool Command(string line, TextWriter output)
	{
		if (line.Length == 0) return true;
		int space = line.IndexOf(' ');
		// The verb is the text up to the first space and arg is the trimmed rest: "hold Gas 2.5"
		// gives verb "hold" and arg "Gas 2.5".
		string verb = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (verb)
		{
			case "tap":
				var go = GameObject.Find(arg);
				if (go == null) output.WriteLine("no active object " + arg);
				else { UnityEngine.EventSystems.EventSystem.Tap(go); EngineLoop.Frame(); }
				return true;
			case "key":
				// Key names are matched without regard to case, so "escape" and "Escape" give the
				// same KeyCode.
				if (Enum.TryParse(arg, true, out KeyCode key)) { Input.PressKey(key); EngineLoop.Frame(); }
				else output.WriteLine("no key " + arg);
				return true;
			case "wait":
				EngineLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return true;
			case "screen":
				output.Write(Scenes.Screen());
				return true;
			case "menu":
				int cut = arg.IndexOf(' ');
				// The object name ends at the first space and the item is everything after it, so
				// "menu TunnelMaker UpdateMesh" runs UpdateMesh.
				if (cut < 0 || !ContextMenuItem.Run(GameObject.Find(arg.Substring(0, cut)), arg.Substring(cut + 1).Trim())) output.WriteLine("no menu item " + arg);
				return true;
			case "hold":
				// Splitting at the last space lets the object name contain spaces: "hold Gas 2.5"
				// presses Gas, runs 2.5 seconds, releases it, then runs one frame.
				int last = arg.LastIndexOf(' ');
				var held = last < 0 ? null : UnityEngine.EventSystems.EventSystem.Press(GameObject.Find(arg.Substring(0, last)));
				if (held == null) output.WriteLine("no active object " + arg);
				else { EngineLoop.Run(float.Parse(arg.Substring(last + 1), CultureInfo.InvariantCulture)); UnityEngine.EventSystems.EventSystem.Release(held); EngineLoop.Frame(); }
				return true;
			case "gui":
				GUILayout.Press(arg); EngineLoop.Frame();
				if (!GUILayout.Pressed) output.WriteLine("no GUI button " + arg);
				return true;
			case "inspect":
				// The lookup uses the first object in EngineLoop.SceneObjects whose name matches
				// exactly, not GameObject.Find.
				var seen = EngineLoop.SceneObjects().FirstOrDefault(g => g.name == arg);
				output.Write(seen == null ? "no object " + arg + "\n" : Inspector.Describe(seen));
				return true;
			case "axis":
				int at = arg.LastIndexOf(' ');
				if (at < 0) output.WriteLine("axis NAME VALUE");
				else { Input.SetAxis(arg.Substring(0, at), float.Parse(arg.Substring(at + 1), CultureInfo.InvariantCulture)); EngineLoop.Frame(); }
				return true;
			case "pick":
				int gap = arg.IndexOf(' ');
				var box = gap < 0 ? null : GameObject.Find(arg.Substring(0, gap));
				var list = box == null ? null : box.GetComponent<DropDownItem>();
				// The index stays -1 when there is no box, the box has no DropDownItem or no
				// option has that text.
				int index = list == null ? -1 : list.options.IndexOf(arg.Substring(gap + 1).Trim());
				if (index < 0) output.WriteLine("no drop-down item " + arg);
				else { list.OnValueChanged(index); EngineLoop.Frame(); }
				return true;
			case "quit":
				return false;
			default:
				// Unknown verbs print the command list and keep the program running.
				output.WriteLine("commands: tap NAME, key NAME, wait SECONDS, screen, menu NAME ITEM, hold NAME SECONDS, gui TEXT, inspect NAME, axis NAME VALUE, pick NAME ITEM, quit");
				return true;
		}
	}
}
