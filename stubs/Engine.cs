// A plain stand-in for the Unity engine, not the engine: the running scene, its frame loop, the
// levels the host registers, and the engine's static services that the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The stand-in's own frame loop (not a Unity API). Like Unity it finds Start, FixedUpdate and
	/// Update by name, so a behaviour declares them as it likes.
	/// </summary>
	public static class Engine
	{
		public const float step = 0.02F;
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		internal static float time;

		internal sealed class Invocation
		{
			public float due;
			public MonoBehaviour behaviour;
			public string method;
		}

		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / step); i > 0; i--)
			{
				Step();
			}
		}

		/// <summary>
		/// One frame: Start once before a behaviour's first update, then FixedUpdate, the physics
		/// step, Update, and last the Invokes that are due, in the order they were made.
		/// </summary>
		public static void Step()
		{
			Time.deltaTime = step;
			List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(started.Add))
			{
				Call(behaviour, "Start");
			}
			behaviours.ForEach(b => Call(b, "FixedUpdate"));
			Physics.Simulate(step);
			behaviours.ForEach(b => Call(b, "Update"));
			time += step;
			foreach (Invocation call in invokes.ToArray())
			{
				// Remove fails when a level load has dropped the pending calls meanwhile.
				if (call.due <= time + step / 2 && invokes.Remove(call))
				{
					Call(call.behaviour, call.method);
				}
			}
		}

		internal static void Call(MonoBehaviour behaviour, string method)
		{
			behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; private set; }

		/// <summary>Drops the running scene and its pending Invokes, then builds the level again.</summary>
		public static void LoadLevel(int index)
		{
			Engine.objects.Clear();
			Engine.invokes.Clear();
			Engine.started.Clear();
			loadedLevel = index;
			Engine.levels[index]();
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string axisName)
		{
			return axes.TryGetValue(axisName, out float value) ? value : 0;
		}

		/// <summary>The host's part, not a Unity API: the value the keyboard gives an axis from now on.</summary>
		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>Keeps its ints in a small text file in the working folder, as a device keeps them.</summary>
	public static class PlayerPrefs
	{
		public const string file = "PlayerPrefs.txt";

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Read().TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}

		static Dictionary<string, int> Read()
		{
			if (!File.Exists(file))
			{
				return new Dictionary<string, int>();
			}
			return File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
		}
	}
}
