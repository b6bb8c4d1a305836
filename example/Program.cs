// The host's part: it registers the scenes, starts at build index 0 and runs frames from commands on
// standard input, one a line, until quit or the end of input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		// Registration must come first, because Engine.Start loads index 0 of the registered list.
		Scenes.Register();
		Engine.Start();
		string line;
		// Reading stops on end of input, on Engine.Quit, or on the quit command below.
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
		{
			// At most three words, the last keeping its spaces: "click btnPlay OnClick 2" gives
			// click, btnPlay and "OnClick 2".
			string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			// Any failure, from a missing word to an absent object, prints "? " and its message,
			// and reading goes on.
			try { Run(w); }
			catch (Exception e) { Console.WriteLine("? " + e.Message); }
		}
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "frames": Engine.Frames(int.Parse(w[1])); break;
			case "click":
				string[] m = w[2].Split(new[] { ' ' }, 2);
				// A button that is not interactable or not enabled can't be pressed.
				GameObject pressed = Find(w[1]);
				Button button = pressed.GetComponent<Button>();
				if (button != null && !(button.interactable && button.enabled)) { Console.WriteLine(w[1] + " can't be pressed"); break; }
				pressed.SendMessage(m[0], m.Length > 1 ? Parse(m[1]) : null);
				// Ends the frame at once, so destroys and scene loads the handler queued take
				// effect before the next command, without an Update.
				Engine.EndOfFrame();
				break;
			case "type": Find(w[1]).GetComponent<InputField>().text = w.Length > 2 ? w[2] : ""; break;
			// Enum.Parse is case-sensitive here, so the name must match a KeyCode member exactly.
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
			case "mouse":
				string[] xy = w[2].Split(' ');
				// The first number is x and the second y. "down" and "up" set their flags, and any
				// other word, such as move, sets neither.
				Input.SetMouse(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(xy[0], CultureInfo.InvariantCulture), xy[1] == "down", xy[1] == "up");
				break;
			// Remaining words are joined again, so "show Main Camera" finds the object named Main
			// Camera.
			case "show": if (w.Length > 1) ShowObject(Find(string.Join(" ", w.Skip(1)))); else Show(); break;
			case "prefs": foreach (var k in PlayerPrefs.Keys) Console.WriteLine(k.Key + " = " + k.Value); break;
			default: Console.WriteLine("? commands: frames N, click OBJECT METHOD [ARG], type OBJECT TEXT, key NAME, mouse X Y down|up|move, show [OBJECT], prefs, quit"); break;
		}
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no active object " + name);
		return go;
	}

	static object Parse(string arg)
	{
		int i; float f; bool b;
		// int is tried before float and bool: "2" gives int 2, "2.5" gives float 2.5, "true" gives
		// a bool, and anything else stays a string.
		if (int.TryParse(arg, out i)) return i;
		if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		if (bool.TryParse(arg, out b)) return b;
		return arg;
	}

	static void Show()
	{
		Console.WriteLine("scene " + Engine.Scene + ", time scale " + Time.timeScale);
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "")) Console.WriteLine("  " + t.name + ": " + t.text);
		foreach (string label in Engine.Labels) Console.WriteLine("  label: " + label);
	}

	static void ShowObject(GameObject go)
	{
		Console.WriteLine(go.name + (go.activeSelf ? " active" : " inactive") + " at " + go.transform.position + " turned " + go.transform.eulerAngles);
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Text) Console.WriteLine("  text: " + ((Text)c).text);
			if (c is InputField) Console.WriteLine("  input: " + ((InputField)c).text);
			if (c is Button) Console.WriteLine("  " + (((Button)c).interactable ? "interactable" : "not interactable"));
			if (c is Image) Console.WriteLine("  image: " + ((Image)c).sprite + " " + ((Image)c).color + " fill " + ((Image)c).fillAmount);
			if (c is Behaviour) Console.WriteLine("  " + c.GetType().Name + (((Behaviour)c).enabled ? " enabled" : " disabled"));
		}
	}
}
