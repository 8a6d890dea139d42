// The host's typed commands, one a line: run, press, hold, release, click, slide, suspend, show, quit.
using System;
using System.Globalization;
using UnityEngine;

public static class Commands
{
	// carries out one command; false on quit
	public static bool Execute(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "":
				return true;
			case "quit":
				return false;
			case "run":
				float seconds;
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) PlayerLoop.Run(seconds);
				else Console.WriteLine("run SECONDS");
				return true;
			case "press":
			case "hold":
			case "release":
				WiiUGamePadButton button;
				if (!Enum.TryParse(arg, out button)) { Console.WriteLine("no such button: " + arg); return true; }
				WiiUInput.SetButton(button, parts[0] != "release");
				if (parts[0] == "press")
				{
					PlayerLoop.Step();
					WiiUInput.SetButton(button, false);
				}
				return true;
			case "click":
				Click(arg);
				return true;
			case "slide":
				Slide(arg);
				return true;
			case "suspend":
				Suspend();
				return true;
			case "show":
				Show();
				return true;
			default:
				Console.WriteLine("unknown command: " + parts[0]);
				return true;
		}
	}

	// the active object of that name, or a copy of the prefab of that name
	static GameObject Active(string name) { return GameObject.Find(name) ?? GameObject.Find(name + "(Clone)"); }

	// an NGUI click on the active object of that name, else the GUILayout button of that text; one frame passes
	static void Click(string name)
	{
		GameObject target = Active(name);
		if (target != null) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		else if (GUILayout.shown.Contains(name)) GUILayout.clicked = name;
		else { Console.WriteLine("nothing to click named " + name); return; }
		PlayerLoop.Step();
	}

	// a UISlider of that name dragged to a value from 0 to 1; one frame passes
	static void Slide(string arg)
	{
		int space = arg.LastIndexOf(' ');
		string name = space < 0 ? arg : arg.Substring(0, space);
		GameObject target = Active(name);
		UISlider slider = target == null ? null : target.GetComponent<UISlider>();
		float value;
		if (slider == null) { Console.WriteLine("no slider named " + name); return; }
		if (!float.TryParse(arg.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) { Console.WriteLine("slide NAME VALUE"); return; }
		slider.sliderValue = Mathf.Clamp01(value);
		PlayerLoop.Step();
	}

	// the HOME button: the game is suspended while the HOME menu shows, then resumes; one frame passes
	static void Suspend()
	{
		if (!WiiUCore.homeMenuEnabled) { Console.WriteLine("the HOME menu is disabled"); return; }
		PlayerLoop.SendToAll("OnApplicationPause", true);
		PlayerLoop.SendToAll("OnApplicationPause", false);
		PlayerLoop.Step();
	}

	// a button's label is named "Label": it goes by its button's name, as `click` takes it
	static string LabelName(UILabel label)
	{
		string name = label.name == "Label" && label.transform.parent != null ? label.transform.parent.name : label.name;
		return name.Replace("(Clone)", "");
	}

	static void Show()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
			Console.WriteLine("label " + LabelName(label) + ": " + label.text.Replace("\n", " "));
		foreach (string text in GUILayout.shown) Console.WriteLine("gui: " + text.Replace("\n", " "));
	}
}
