/*
 * Each fact starts from a car that the Scene helper returns and works it through CarController's
 * public methods, Input axes and Engine's Step and Run. It then checks panels, labels, positions
 * and PlayerPrefs. The scene and the axis values are held in static fields, PlayerPrefs is kept in
 * a file in the working folder, and LoadLevel leaves the axis values untouched. xUnit runs the
 * facts of one class one after another.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the bus game, each through the example's scene and frame loop.</summary>
public class JobTests
{
	[Fact]
	public void StartShowsTheHomeMenu()
	{
		CarController car = Scene.Home();
		Assert.True(car.startPanel.activeInHierarchy && car.start_play_Panel.activeInHierarchy);
		Assert.False(car.gamePanel.activeSelf || car.gameoverPanel.activeSelf || car.pasuePanel.activeSelf || car.loadingPanel.activeSelf);
		Assert.True(car.busCamera1.activeSelf);
		Assert.False(car.busCamera2.activeSelf || car.busCamera3.activeSelf);
		// At the home menu the doors must read as closed and the game as paused.
		Assert.True(car.isDoorClosed && car.isGamePaused);
	}

	[Fact]
	public void SelectStageOpensTheLevelsOnlyOnceABusIsChosen()
	{
		CarController car = Scene.Home();
		// Before SelectBus is set, selectStage must show BusSelection and not the level panel.
		car.selectStage();
		Assert.False(car.start_select_Panel.activeSelf);
		Assert.True(car.BusSelection.activeSelf);
		PlayerPrefs.SetInt("SelectBus", 1);
		PlayerPrefs.SetInt("levelsCompleted", 2);
		car.selectStage();
		Assert.True(car.start_select_Panel.activeInHierarchy);
		Assert.False(car.start_play_Panel.activeSelf || car.BusSelection.activeSelf || car.BusSelectionCamera.activeSelf);
		// With levelsCompleted at 2, buttons 1 to 3 lose their lock and buttons 4 to 10 keep it.
		Assert.Equal(new[] { "4", "5", "6", "7", "8", "9", "10" }, BusScene.LockedLevels());
	}

	[Fact]
	public void SelectTrackLoadsThenShowsTheObjectiveThenRunsTheTimer()
	{
		CarController car = Scene.Home();
		// The button named "3" comes from BusScene's level loop.
		car.selectTrack(Scene.Button("3"));
		Assert.Equal(3, car.stageNumber);
		Assert.True(car.loadingPanel.activeSelf && car.gamePanel.activeSelf);
		Assert.False(car.isTimerRunning);
		// Five seconds is 250 steps of 0.02. After it the loading panel is gone and the objective
		// shows with the timer still stopped. Three more seconds hide the objective and start the
		// timer.
		Engine.Run(5);
		Assert.False(car.loadingPanel.activeSelf);
		Assert.True(car.objectivePanel.activeSelf);
		Assert.False(car.isTimerRunning);
		Assert.Equal("Your Objective is To Pick 6 Passengers and drop 6 Passengers on the Bus stop.\nBest Of Luck!", Scene.Label(car.objectiveText));
		Engine.Run(3);
		Assert.False(car.objectivePanel.activeSelf);
		Assert.True(car.isTimerRunning);
		Assert.Equal("Passengers Picked : 0/6", Scene.Label(car.pickedText));
	}

	[Fact]
	public void ButtonsAndAxesDriveAndSteerTheBusAndItCoastsWithNoInput()
	{
		CarController car = Scene.Home();
		// With the Forward button held and Horizontal at -1 for two seconds, the rear wheel must
		// have motor torque, the front-left wheel must steer negative, and the bus must move past
		// z 2 towards negative x.
		car.Forward();
		Input.SetAxis("Horizontal", -1);
		Engine.Run(2);
		Assert.True(car.WheelRR.motorTorque > 0 && car.currentSpeed > 0);
		Assert.True(car.WheelFL.steerAngle < 0);
		Assert.True(car.transform.position.z > 2 && car.transform.position.x < 0);
		// After a second with no input, the motor torque is zero, the brake torque equals
		// descellaratoinSpeed, the steer is zero and the speed has dropped.
		car.Free();
		Input.SetAxis("Horizontal", 0);
		float speed = car.currentSpeed;
		Engine.Run(1);
		Assert.Equal(0, car.WheelRR.motorTorque);
		Assert.Equal(car.descellaratoinSpeed, car.WheelRR.brakeTorque);
		Assert.Equal(0, car.WheelFL.steerAngle);
		Assert.True(car.currentSpeed < speed);
		// Holding the Vertical axis alone must pick the speed up again and release the brake.
		Input.SetAxis("Vertical", 1);
		Engine.Run(1);
		Assert.True(car.currentSpeed > speed && car.WheelRR.brakeTorque == 0);
	}

	[Fact]
	public void TheHudCountsDownAndShowsTheSpeed()
	{
		CarController car = Scene.Playing("1");
		// 64.5 seconds is 3225 steps. The timer label shows minutes and seconds, and the standing
		// bus reads 0km/h.
		Engine.Run(64.5F);
		Assert.Equal("Time 1:55", Scene.Label(car.timerText));
		Assert.Equal("0km/h", Scene.Label(car.speedText));
		car.Forward();
		Engine.Run(3);
		Assert.True(car.currentSpeed > 10);
		// The expected text is the speed over 2.5, rounded. For example, a speed of 12.6 gives
		// 5.04, which shows as "5km/h".
		Assert.Equal(Mathf.Round(car.currentSpeed / 2.5F) + "km/h", Scene.Label(car.speedText));
	}

	[Fact]
	public void WheelMeshesSpinByRpmTurnWithTheSteerAndSitOnTheGround()
	{
		CarController car = Scene.Home();
		car.Forward();
		car.Right();
		Engine.Run(1);
		// The angle between the mesh's up vector before and after one step is the amount it spun
		// during that frame.
		Vector3 before = car.WheelTransformRL.localRotation * new Vector3(0, 1, 0);
		Engine.Step();
		Vector3 after = car.WheelTransformRL.localRotation * new Vector3(0, 1, 0);
		double turned = Math.Acos(before.x * after.x + before.y * after.y + before.z * after.z) * 180 / Math.PI;
		// A wheel at rpm 100 turns 100 / 60 * 360 * 0.02, which is 12 degrees in a frame. The
		// check allows one decimal place.
		Assert.Equal(car.WheelRL.rpm / 60 * 360 * Time.deltaTime, turned, 1);
		// Steering turns the mesh's local x axis about y. A 30 degree steer gives x 0.866 and z
		// -0.5.
		Vector3 axle = car.WheelTransformFR.localRotation * new Vector3(1, 0, 0);
		double steer = car.WheelFR.steerAngle * Math.PI / 180;
		Assert.True(steer > 0);
		Assert.Equal(Math.Cos(steer), axle.x, 3);
		Assert.Equal(-Math.Sin(steer), axle.z, 3);
		// The mesh centre must sit one radius, 0.5, above the ground at y = 0.
		Assert.Equal(car.WheelRL.radius, car.WheelTransformRL.position.y, 3);
	}

	[Fact]
	public void ChangeBusCameraSwitchesBetweenCameraOneAndTwo()
	{
		CarController car = Scene.Home();
		// Two calls must swap camera 1 for camera 2 and then swap back.
		car.changeBusCamera();
		Assert.True(car.busCamera2.activeSelf && !car.busCamera1.activeSelf);
		car.changeBusCamera();
		Assert.True(car.busCamera1.activeSelf && !car.busCamera2.activeSelf);
	}

	[Fact]
	public void ResetBusZeroesOnlyTheRoll()
	{
		CarController car = Scene.Home();
		// After resetBus, a rotation of Euler(10, 30, 20) must read back as 10, 30, 0 to two
		// decimals.
		car.transform.rotation = Quaternion.Euler(10, 30, 20);
		car.resetBus();
		Vector3 angles = car.transform.eulerAngles;
		Assert.Equal(10, angles.x, 2);
		Assert.Equal(30, angles.y, 2);
		Assert.Equal(0, angles.z, 2);
	}

	[Fact]
	public void OpenCloseDoorsSlidesTheDoorsApartAndBack()
	{
		CarController car = Scene.Home();
		float door1 = car.door1L.transform.position.z;
		float door2 = car.door2L.transform.position.z;
		// The first call opens the doors, moving door1L 0.4 forward in z and door2L 0.4 back. The
		// second call closes them again.
		car.openCloseDoors();
		Assert.False(car.isDoorClosed);
		Assert.Equal(door1 + 0.4F, car.door1L.transform.position.z, 3);
		Assert.Equal(door2 - 0.4F, car.door2L.transform.position.z, 3);
		car.openCloseDoors();
		Assert.True(car.isDoorClosed);
		Assert.Equal(door1, car.door1L.transform.position.z, 3);
	}

	[Fact]
	public void PauseStopsTheTimerAndPlayWithRunTimeNowResumesIt()
	{
		CarController car = Scene.Playing("1");
		// The timeCount must not change during a paused second. play brings back the game panel
		// but leaves the timer stopped until playWithRunTimeNow.
		car.pause();
		Assert.True(car.pasuePanel.activeSelf && !car.gamePanel.activeSelf);
		float time = car.timeCount;
		Engine.Run(1);
		Assert.Equal(time, car.timeCount);
		car.play();
		Assert.True(car.gamePanel.activeSelf && !car.pasuePanel.activeSelf);
		Assert.False(car.isTimerRunning);
		car.playWithRunTimeNow();
		Engine.Run(1);
		Assert.True(car.timeCount < time);
	}

	[Fact]
	public void StoppingAtAStandTakesPassengersAndDrivingResumesFiveSecondsLater()
	{
		CarController car = Scene.Playing("1");
		// Stopping at the first stand must switch to camera 3, stop the timer and spawn between 2
		// and 4 riders, one per passenger picked. The label counts them against level 1's target
		// of 2, and only the first stand is hidden.
		Scene.StopAt(car, car.busStand1);
		Assert.True(car.busCamera3.activeSelf && !car.gamePanel.activeSelf && !car.isTimerRunning);
		Assert.InRange(car.totalPassengersPicked, 2, 4);
		Assert.Equal(car.totalPassengersPicked, BusScene.Passengers().Count);
		Assert.Equal("Passengers Picked : " + car.totalPassengersPicked + "/2", Scene.Label(car.pickedText));
		Assert.False(car.busStand1.activeSelf);
		Assert.True(car.busStand2.activeSelf && car.busStand3.activeSelf);
		Engine.Run(5);
		// Five seconds later the game panel, the driving camera and the timer must all be back.
		Assert.True(car.gamePanel.activeSelf && !car.busCamera3.activeSelf && car.isTimerRunning);
	}

	[Fact]
	public void MeetingTheTargetsWinsTheLevelAndRunningOutOfTimeLosesIt()
	{
		CarController car = Scene.Playing("1");
		Scene.StopAt(car, car.busStand1);
		Engine.Run(5);
		Scene.StopAt(car, car.busStand2);
		Engine.Run(5);
		// Serving both stands wins level 1. The expected text is spelled as CarController writes
		// it, and the win pays 1000 coins and records 1 completed level.
		Assert.Equal("Level Compelete", Scene.Label(car.gameOverText));
		Assert.True(car.gameoverPanel.activeSelf && car.nextLevelButton.activeSelf);
		Assert.Equal(1000, PlayerPrefs.GetInt("PlayerCoins"));
		Assert.Equal(1, PlayerPrefs.GetInt("levelsCompleted"));
		// The result stands once the time would have run out, and restart replays the stage won.
		car.timeCount = 0.01F;
		// 0.01 seconds is less than one 0.02 step, so this single frame would run the clock out.
		Engine.Step();
		Assert.Equal("Level Compelete", Scene.Label(car.gameOverText));
		car.restartWithLevel();
		Assert.Equal(1, car.stageNumber);
		// A new level 1 run with nothing picked and 0.01 seconds left must fail in one frame, hide
		// the next-level button and read 0 coins.
		car = Scene.Playing("1");
		car.timeCount = 0.01F;
		Engine.Step();
		Assert.Equal("Level Failed", Scene.Label(car.gameOverText));
		Assert.False(car.nextLevelButton.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("PlayerCoins"));
	}

	[Fact]
	public void RestartAndNextLevelResetTheBusAndUseTheNameStringTimes()
	{
		CarController car = Scene.Playing("1");
		Scene.StopAt(car, car.busStand1);
		Engine.Run(5);
		// Restarting must return the bus to z 0, clear the picks, bring back the first stand, show
		// the loading panel and reset the clock to 180 seconds.
		car.restartWithLevel();
		Assert.Equal(0, car.transform.position.z);
		Assert.Equal(0, car.totalPassengersPicked);
		Assert.True(car.busStand1.activeSelf && car.loadingPanel.activeSelf);
		Assert.Equal(180, car.timeCount);
		Assert.Equal("Passengers Picked : 0/2", Scene.Label(car.pickedText));
		car.stageNumber = 3;
		// Going from stage 3 to the next level must reach stage 4 with 360 seconds.
		car.loadNextLevel();
		Assert.Equal(4, car.stageNumber);
		Assert.Equal(360, car.timeCount);
	}

	[Fact]
	public void MainMenuBuildsTheSceneAgain()
	{
		CarController car = Scene.Playing("1");
		// One frame after mainMenu, BusScene.car must be a new controller in level 0, showing the
		// start panel.
		car.mainMenu();
		Engine.Step();
		Assert.NotSame(car, BusScene.car);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(BusScene.car.startPanel.activeSelf && !BusScene.car.gamePanel.activeSelf);
	}
}
