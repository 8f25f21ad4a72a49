using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scene as the program does, from fresh preferences and axes.</summary>
static class Scene
{
	public static CarController Home()
	{
		File.Delete(PlayerPrefs.file);
		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Horizontal", 0);
		BusScene.Load();
		return BusScene.car;
	}

	/// <summary>A stage started from its level button, past the loading and objective panels.</summary>
	public static CarController Playing(string level)
	{
		CarController car = Home();
		car.selectTrack(Button(level));
		Engine.Run(8);
		return car;
	}

	public static Button Button(string name)
	{
		return Engine.objects.Find(o => o.name == name).GetComponent<Button>();
	}

	public static string Label(GameObject label)
	{
		return label.GetComponent<Text>().text;
	}

	/// <summary>The bus comes to rest on the stand, and a frame runs.</summary>
	public static void StopAt(CarController car, GameObject stand)
	{
		car.transform.position = stand.transform.position;
		car.rb.velocity = Vector3.zero;
		Engine.Step();
	}
}
