/*
 * Builds the bus game's whole scene out of plain GameObjects and hands the CarController it made
 * to Program and the tests through the static car field. Load registers Build as level 0 before
 * loading it, and then runs one frame so that each behaviour gets its Start. Every GameObject that
 * Build creates joins Engine.objects. Passengers and LockedLevels later search that list: one
 * finds the spawned riders and the other finds the lock markers that are still shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part that a Unity scene holds: the bus with its wheels, cameras and doors, the UI
/// panels, labels and level buttons, the bus stands and the passenger prefabs, wired into
/// CarController's fields. It is registered as level 0, so mainMenu's LoadLevel builds it again.
/// </summary>
public static class BusScene
{
	/// <summary>
	/// Build replaces this on every load, so a reference kept from before a reload points to the
	/// old scene's controller.
	/// </summary>
	public static CarController car;

	/// <summary>Registers the scene as level 0, loads it and runs its first frame.</summary>
	public static void Load()
	{
		// LoadLevel calls levels[0] directly, so this entry must exist before that call, or the
		// Dictionary indexer throws KeyNotFoundException.
		Engine.levels[0] = Build;
		Application.LoadLevel(0);
		// LoadLevel clears the started set, so this frame calls Start on every active behaviour in
		// the new scene.
		Engine.Step();
	}

	static void Build()
	{
		// Physics.Simulate divides the summed torque over radius by this mass. For example, a
		// motorTorque of 500 on four 0.5-radius wheels gives 4000 / 1000, which is 4 units per
		// second squared.
		GameObject bus = new GameObject("bus");
		bus.AddComponent<Rigidbody>().mass = 1000;
		car = bus.AddComponent<CarController>();
		// The wheels are parented under the bus because Simulate only counts WheelColliders whose
		// transform lies within the body's own transform.
		car.WheelFR = Wheel("WheelFR", bus, 1.2F, 2.5F);
		car.WheelFL = Wheel("WheelFL", bus, -1.2F, 2.5F);
		car.WheelRR = Wheel("WheelRR", bus, 1.2F, -2.5F);
		car.WheelRL = Wheel("WheelRL", bus, -1.2F, -2.5F);
		// The mesh parts sit at y 0.5, which equals the wheels' radius, so a mesh touching the y =
		// 0 ground has its centre at that height.
		car.WheelTransformFR = Part("WheelTransformFR", bus, 1.2F, 0.5F, 2.5F).transform;
		car.WheelTransformFL = Part("WheelTransformFL", bus, -1.2F, 0.5F, 2.5F).transform;
		car.WheelTransformRR = Part("WheelTransformRR", bus, 1.2F, 0.5F, -2.5F).transform;
		car.WheelTransformRL = Part("WheelTransformRL", bus, -1.2F, 0.5F, -2.5F).transform;
		car.LowSpeedSteerAngle = 30;
		car.HighSpeedSteerAngle = 10;
		car.gearRatio = new int[] { 30, 60, 90, 120, 150, 180 };
		car.busCamera1 = Part("busCamera1", bus, 0, 3, -8);
		car.busCamera2 = Part("busCamera2", bus, 0, 2.5F, 3);
		car.busCamera3 = Part("busCamera3", bus, 6, 2, 0);
		car.door1L = Part("door1L", bus, -1.3F, 1, 3);
		car.door2L = Part("door2L", bus, -1.3F, 1, -1);
		car.BusSelection = Part("BusSelection", null, 0, 0, 0);
		car.BusSelectionCamera = Part("BusSelectionCamera", null, 0, 2, -10);
		car.gamePanel = Part("gamePanel", null, 0, 0, 0);
		car.timerText = Label("timerText", car.gamePanel);
		car.speedText = Label("speedText", car.gamePanel);
		car.pickedText = Label("pickedText", car.gamePanel);
		car.droppedText = Label("droppedText", car.gamePanel);
		car.gameoverPanel = Part("gameoverPanel", null, 0, 0, 0);
		car.gameOverText = Label("gameOverText", car.gameoverPanel);
		car.nextLevelButton = Part("nextLevelButton", car.gameoverPanel, 0, 0, 0);
		car.startPanel = Part("startPanel", null, 0, 0, 0);
		car.start_play_Panel = Part("start_play_Panel", car.startPanel, 0, 0, 0);
		car.start_select_Panel = Part("start_select_Panel", car.startPanel, 0, 0, 0);
		// This panel is hidden before its buttons are made, so the buttons are not active in
		// hierarchy and Step skips their behaviours until the panel is shown.
		car.start_select_Panel.SetActive(false);
		for (int level = 1; level <= 10; level++)
		{
			// Each button is named by its level number, so Program's Argument finds it from a word
			// such as "3".
			GameObject button = Part(level.ToString(), car.start_select_Panel, 0, 0, 0);
			button.AddComponent<Button>();
			// For level 3 this sets the field level3ButtonLocked. GetField returns null when no
			// such public field exists, and SetValue would then throw. The lock is named "locked"
			// and parented to its button, which is how LockedLevels finds it.
			typeof(CarController).GetField("level" + level + "ButtonLocked").SetValue(car, Part("locked", button, 0, 0, 0));
		}
		car.pasuePanel = Part("pasuePanel", null, 0, 0, 0);
		car.objectivePanel = Part("objectivePanel", null, 0, 0, 0);
		car.objectivePanel.SetActive(false);
		car.objectiveText = Label("objectiveText", car.objectivePanel);
		car.loadingPanel = Part("loadingPanel", null, 0, 0, 0);
		// The stands lie 40, 90 and 140 along z, the bus's starting forward direction, and each
		// platform sits 6 to the side in x.
		car.busStand1 = Part("busStand1", null, 0, 0, 40);
		car.busStand2 = Part("busStand2", null, 0, 0, 90);
		car.busStand3 = Part("busStand3", null, 0, 0, 140);
		car.busStandPlatform1 = Part("busStandPlatform1", null, 6, 0, 40);
		car.busStandPlatform2 = Part("busStandPlatform2", null, 6, 0, 90);
		car.busStandPlatform3 = Part("busStandPlatform3", null, 6, 0, 140);
		car.boy = Part("boy", null, 0, 0, 0);
		car.girl = Part("girl", null, 0, 0, 0);
		car.girl1 = Part("girl1", null, 0, 0, 0);
		car.boy.AddComponent<PersonAnimation>();
		car.girl.AddComponent<PersonAnimation>();
		car.girl1.AddComponent<PersonAnimation>();
	}

	/// <summary>The passengers that stops have spawned: every PersonAnimation but the prefabs'.</summary>
	public static List<PersonAnimation> Passengers()
	{
		// The three prefabs are left out by reference, and inactive passengers are still counted.
		// The list follows creation order.
		return Engine.objects.Where(o => o != car.boy && o != car.girl && o != car.girl1).Select(o => o.GetComponent<PersonAnimation>()).Where(p => p != null).ToList();
	}

	/// <summary>The names of the level buttons whose lock is still shown.</summary>
	public static string[] LockedLevels()
	{
		// This checks activeSelf, not activeInHierarchy, so locks are still reported while the
		// level panel itself is hidden.
		return Engine.objects.Where(o => o.name == "locked" && o.activeSelf).Select(o => o.transform.parent.name).ToArray();
	}

	/// <summary>
	/// The parent is set first, so the localPosition written next is relative to the parent rather
	/// than to the world.
	/// </summary>
	static GameObject Part(string name, GameObject parent, float x, float y, float z)
	{
		GameObject part = new GameObject(name);
		part.transform.parent = parent == null ? null : parent.transform;
		part.transform.localPosition = new Vector3(x, y, z);
		return part;
	}

	static GameObject Label(string name, GameObject panel)
	{
		GameObject label = Part(name, panel, 0, 0, 0);
		label.AddComponent<Text>();
		return label;
	}

	static WheelCollider Wheel(string name, GameObject bus, float x, float z)
	{
		WheelCollider wheel = Part(name, bus, x, 0.6F, z).AddComponent<WheelCollider>();
		wheel.radius = 0.5F;
		wheel.suspensionDistance = 0.3F;
		wheel.forwardFriction = new WheelFrictionCurve { stiffness = 1 };
		wheel.sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
		return wheel;
	}
}
