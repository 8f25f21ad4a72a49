/*
 * Drives the scene from standard input, one command per line, and prints its state after each
 * command that works. Main hands each non-blank line to Run. Run does one of three things: it sets
 * an Input axis, it steps the Engine, or it calls a CarController method by reflection and then
 * runs one frame. Argument turns the word after a method name into that method's parameter. Show
 * prints the state using Active and BusScene's queries.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the bus scene and reads typed lines until their end: a CarController public method's
/// name, with its one argument where it takes one, is a UI button's OnClick; `axis NAME VALUE`
/// sets a keyboard axis; `wait S` runs S seconds of frames. After each line it prints the screen.
/// </summary>
public static class Program
{
	public static void Main()
	{
		BusScene.Load();
		Show();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Because empty entries are removed, extra spaces are ignored, and a line of spaces is
			// skipped below.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			try
			{
				Run(words);
				Show();
			}
			catch (Exception error) when (!(error is TargetInvocationException))
			{
				Console.WriteLine("? " + line + ": " + error.Message);
			}
		}
	}

	static void Run(string[] words)
	{
		// The word count is checked too, so "axis Horizontal" falls through to the method lookup
		// and is rejected there.
		if (words[0] == "axis" && words.Length == 3)
		{
			Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
			return;
		}
		if (words[0] == "wait" && words.Length == 2)
		{
			Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			return;
		}
		MethodInfo method = typeof(CarController).GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
		// Only methods taking no argument or one argument are accepted, and the word count must
		// match. For example, "selectTrack 3" gives one parameter against two words.
		if (method == null || method.GetParameters().Length != words.Length - 1 || words.Length > 2)
		{
			throw new ArgumentException("not a command: a CarController button, axis NAME VALUE or wait SECONDS");
		}
		object[] arguments = method.GetParameters().Select(p => Argument(p.ParameterType, words[1])).ToArray();
		method.Invoke(BusScene.car, arguments);
		// The click's frame.
		Engine.Step();
	}

	/// <summary>
	/// A Button argument must be the first object with that name that has a Button, so "3" finds a
	/// level button rather than another object named "3". Any other type is converted from the
	/// word, for example "2" becomes 2 for an int.
	/// </summary>
	static object Argument(Type type, string word)
	{
		if (type == typeof(Button) || type == typeof(GameObject))
		{
			GameObject named = Engine.objects.FirstOrDefault(o => o.name == word && (type == typeof(GameObject) || o.GetComponent<Button>() != null));
			if (named == null)
			{
				throw new ArgumentException("no " + type.Name + " named " + word);
			}
			return type == typeof(Button) ? named.GetComponent<Button>() : named;
		}
		return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
	}

	static void Show()
	{
		CarController car = BusScene.car;
		Console.WriteLine("panels: " + Active(car.gamePanel, car.gameoverPanel, car.startPanel, car.start_play_Panel, car.start_select_Panel, car.pasuePanel, car.objectivePanel, car.loadingPanel, car.BusSelection));
		Console.WriteLine("camera: " + Active(car.busCamera1, car.busCamera2, car.busCamera3, car.BusSelectionCamera));
		foreach (GameObject label in Engine.objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null))
		{
			// Newlines are replaced so that each label prints on one line, and a null text prints
			// as empty.
			Console.WriteLine("  " + label.name + ": " + label.GetComponent<Text>().text?.Replace("\n", " "));
		}
		Console.WriteLine("locked: " + string.Join(" ", BusScene.LockedLevels()));
		Console.WriteLine("bus: " + car.transform.position + " speed " + car.currentSpeed);
		Console.WriteLine("stands: " + Active(car.busStand1, car.busStand2, car.busStand3));
		Console.WriteLine("passengers: " + string.Join(" ", BusScene.Passengers().Select(p => p.transform.position)));
		Console.WriteLine("PlayerCoins " + PlayerPrefs.GetInt("PlayerCoins") + ", levelsCompleted " + PlayerPrefs.GetInt("levelsCompleted"));
	}

	static string Active(params GameObject[] objects)
	{
		// Only objects active in hierarchy are listed, so a panel whose parent is hidden does not
		// appear.
		return string.Join(" ", objects.Where(o => o.activeInHierarchy).Select(o => o.name));
	}
}
