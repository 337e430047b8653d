// The start: a console host that plays the engine's part. It loads the scenes, runs the frames and
// passes on a player's clicks, keys, touches and tilt, read as commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0) EngineHost.LoadPrefs(args[0]);
		Scenes.Register();
		Run("load " + GameData.SCENE_HOME);
		for (string line; (line = Console.ReadLine()) != null;)
			Console.Write(Run(line));
		if (args.Length > 0) EngineHost.SavePrefs(args[0]);
	}

	/// <summary>Carries out one command and returns what it prints.</summary>
	public static string Run(string line)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string arg = words.Length > 1 ? words[1] : null;
		try
		{
			switch (words[0])
			{
				case "load": Application.LoadLevel(arg); break;
				case "call": return Call(arg, words.Length > 2 ? words[2] : null);
				case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(arg, true)); break;
				case "press":
				case "release":
					InputControlButton button = EngineHost.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<InputControlButton>())
						.First(b => b != null && b.inputT.ToString().Equals(arg, StringComparison.OrdinalIgnoreCase));
					if (words[0] == "press") button.OnPointerDown(new PointerEventData());
					else button.OnPointerUp(new PointerEventData());
					return "";
				case "tilt": EngineHost.SetTilt(Number(arg)); return "";
				case "move":
					float[] xyz = words[2].Split(' ').Select(Number).ToArray();
					GameObject.FindGameObjectWithTag(arg).transform.position = new Vector3(xyz[0], xyz[1], xyz[2]);
					break;
				case "wait": EngineHost.Frames(Number(arg)); return "";
				case "show": return Show();
				default: return "error: unknown command '" + words[0] + "'\n";
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException || e is NullReferenceException || e is IndexOutOfRangeException)
		{
			return "error: " + line.Trim() + ": " + e.Message + "\n";
		}
		EngineHost.Frame();
		return "";
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// Calls a method of a script in the scene, as a button's listener does, or else of the object
	/// with that name, as a button wired to GameObject.SetActive does.
	/// </summary>
	static string Call(string target, string arg)
	{
		string[] parts = (target ?? "").Split('.');
		if (parts.Length != 2) return "error: call takes Name.Method\n";
		const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		var candidates = EngineHost.Objects.OrderBy(o => !o.activeInHierarchy)
			.SelectMany(o => o.GetComponents<Component>().Where(c => c.GetType().Name == parts[0]).Cast<object>())
			.Concat(EngineHost.Objects.Where(o => o.name == parts[0]));
		foreach (object receiver in candidates)
		{
			MethodInfo method = receiver.GetType().GetMethods(any)
				.FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (arg == null ? 0 : 1));
			if (method == null) continue;
			object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
			try { method.Invoke(receiver, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
			EngineHost.Frame();
			return "";
		}
		return "error: nothing in the scene answers " + target + "\n";
	}

	/// <summary>
	/// The screen: each active panel, each active Text with its text, each Slider's value, each
	/// Animator's state and each Image's sprite.
	/// </summary>
	static string Show()
	{
		var screen = new StringBuilder();
		foreach (GameObject root in EngineHost.Objects.Where(o => o.transform.parent == null)) Show(root.transform, "", screen);
		return screen.ToString();
	}

	static void Show(Transform t, string indent, StringBuilder screen)
	{
		GameObject o = t.gameObject;
		if (!o.activeSelf) return;
		if (o.name.StartsWith("Panel")) screen.AppendLine(indent + "[" + o.name + "]");
		if (o.GetComponent<Text>() is Text text) screen.AppendLine(indent + o.name + ": " + text.text.Replace("\n", ""));
		if (o.GetComponent<Slider>() is Slider slider) screen.AppendLine(indent + o.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
		if (o.GetComponent<Animator>() is Animator animator && animator.state != null) screen.AppendLine(indent + o.name + ": " + animator.state);
		if (o.GetComponent<Image>() is Image image && image.sprite != null) screen.AppendLine(indent + o.name + ": " + image.sprite.name);
		foreach (Transform child in t) Show(child, o.name.StartsWith("Panel") ? indent + "  " : indent, screen);
	}
}
