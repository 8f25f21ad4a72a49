/*
 * Pins down the bus game's rules through the CarController of a freshly loaded scene. The rules
 * covered are the per-stage time and coin tables, picking up and dropping off at stops, and the
 * win check. It also checks braking, the speed limit, torque from the gear table, suspension droop
 * and the passengers' walk. Each test starts from Scene.Home, which clears saved preferences, so
 * no state carries between tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on: tables, turns, branches and the passengers' walk.</summary>
public class RuleTests
{
	[Fact]
	public void LevelButtonsAndTheNameStringHaveTheirOwnTimeTables()
	{
		CarController car = Scene.Home();
		// Stage 3 shows the two tables part ways: a button gives 240 seconds, the name string 300.
		int[] buttonTimes = { 180, 240, 240, 300, 300, 360, 360, 420, 420, 480 };
		int[] nameStringTimes = { 180, 240, 300, 360, 360, 420, 420, 480, 480, 540 };
		for (int stage = 1; stage <= 10; stage++)
		{
			car.selectTrack(Scene.Button(stage.ToString()));
			Assert.Equal(stage, car.stageNumber);
			Assert.Equal(buttonTimes[stage - 1], car.timeCount);
			// Called after the button on the same stage, so timeCount ends on the name-string
			// value.
			car.selectTrackWithNameString(stage.ToString());
			Assert.Equal(nameStringTimes[stage - 1], car.timeCount);
		}
		// A button named past the last stage leaves stageNumber at 10 and timeCount at 540, the
		// last name-string value.
		car.selectTrack(new GameObject("11").AddComponent<Button>());
		Assert.Equal(10, car.stageNumber);
		Assert.Equal(540, car.timeCount);
	}

	[Fact]
	public void CoinsFollowTheStageAndLevelsCompletedKeepsTheHighest()
	{
		CarController car = Scene.Home();
		// Stage 11 has no reward, so the eleventh win adds 0 coins.
		int[] coins = { 1000, 1300, 1500, 1700, 2000, 2500, 3000, 4000, 5000, 6000, 0 };
		for (int stage = 1; stage <= 11; stage++)
		{
			int before = PlayerPrefs.GetInt("PlayerCoins");
			car.stageNumber = stage;
			car.gameOver(true);
			Assert.Equal(coins[stage - 1], PlayerPrefs.GetInt("PlayerCoins") - before);
		}
		Assert.Equal(11, PlayerPrefs.GetInt("levelsCompleted"));
		car.stageNumber = 3;
		// Winning stage 3 after stage 11 leaves levelsCompleted at 11, so it only ever rises.
		car.gameOver(true);
		Assert.Equal(11, PlayerPrefs.GetInt("levelsCompleted"));
	}

	[Fact]
	public void StopsPickThenDropAndTheLevelIsWonOnlyWhenBothTargetsAreMet()
	{
		CarController car = Scene.Home();
		car.stageNumber = 2;
		car.makePassengersToSit(car.busStand1);
		// A stage 2 stop picks between 2 and 4 passengers, so the range is checked and not an
		// exact count.
		Assert.InRange(car.totalPassengersPicked, 2, 4);
		Assert.Equal(0, car.totalPassengersDropped);
		car.makePassengersToSit(car.busStand2);
		Assert.InRange(car.totalPassengersDropped, 2, 4);
		// With the pick target met, a stop drops again even when a pick would be next.
		car.totalPassengersPicked = 4;
		int dropped = car.totalPassengersDropped;
		car.makePassengersToSit(car.busStand3);
		Assert.True(car.totalPassengersDropped > dropped);
		// With 3 dropped the stage is not yet won; the fourth drop makes runTime show the
		// completion text.
		car.totalPassengersDropped = 3;
		car.runTime();
		Assert.False(car.gameoverPanel.activeSelf);
		car.totalPassengersDropped = 4;
		car.runTime();
		Assert.Equal("Level Compelete", Scene.Label(car.gameOverText));
	}

	[Fact]
	public void ReverseWhileRollingBrakesWithSlipAndTheSpeedLimitCutsTheMotor()
	{
		CarController car = Scene.Home();
		car.rb.velocity = new Vector3(0, 0, 10);
		car.Backward();
		Engine.Run(0.04F);
		// Reversing while moving forward brakes all wheels with breakPowerFactor, drives the rear
		// wheels backward and lowers sideways stiffness to 0.01 so the tyres slip.
		Assert.True(car.isBraked);
		Assert.Equal(car.breakPowerFactor, car.WheelFR.brakeTorque);
		Assert.True(car.WheelRR.motorTorque < 0);
		Assert.Equal(0.01F, car.WheelRL.sidewaysFriction.stiffness);
		car.Free();
		car.Forward();
		Engine.Step();
		Assert.False(car.isBraked);
		Assert.Equal(0, car.WheelFR.brakeTorque);
		Assert.Equal(1, car.WheelRL.sidewaysFriction.stiffness);
		// Reaching maxSpeed sets motor torque to 0 on the next step.
		car.maxSpeed = car.currentSpeed;
		Engine.Step();
		Assert.Equal(0, car.WheelRR.motorTorque);
	}

	[Fact]
	public void TorqueFollowsTheGearTableAndAnEmptyTableGivesTheLowest()
	{
		CarController car = Scene.Home();
		car.Forward();
		int[][] tables = { new[] { 0, 1000 }, new[] { 0 }, new int[0] };
		// Torque follows the table: {0, 1000} gives 610 and {0} gives 550, while an empty table
		// falls to the lowest, 490.
		float[] torques = { 610, 550, 490 };
		for (int i = 0; i < tables.Length; i++)
		{
			car.gearRatio = tables[i];
			car.EnginSound();
			car.FixedUpdate();
			Assert.Equal(torques[i], car.WheelRL.motorTorque);
		}
	}

	[Fact]
	public void AWheelOffTheGroundHangsAtFullSuspensionTravel()
	{
		CarController car = Scene.Home();
		car.WheelFR.transform.position = new Vector3(1, 2, 3);
		car.SuspenssionOfTyre(car.WheelTransformFR, car.WheelFR);
		// With no ground under it, the wheel's mesh hangs suspensionDistance below the collider,
		// checked to 3 decimal places.
		Assert.Equal(2 - car.WheelFR.suspensionDistance, car.WheelTransformFR.position.y, 3);
	}

	[Fact]
	public void PassengersWalkToTheBusOnPickUpAndToThePlatformOnDropOff()
	{
		CarController car = Scene.Playing("1");
		foreach (GameObject stand in new[] { car.busStand1, car.busStand2 })
		{
			int walked = BusScene.Passengers().Count;
			Scene.StopAt(car, stand);
			// Skipping the earlier count keeps only the passengers spawned at this stop.
			PersonAnimation[] spawned = BusScene.Passengers().Skip(walked).ToArray();
			Assert.InRange(spawned.Length, 2, 4);
			Assert.All(spawned, p => Assert.True((p.destination - p.transform.position).magnitude > 1));
			// Ten seconds is enough for every passenger to reach its destination and stop walking.
			Engine.Run(10);
			Assert.All(spawned, p => Assert.True((p.destination - p.transform.position).magnitude < 0.001F && !p.isWalking));
			// The platforms stand 6 units to the right of their stands, the bus's door 0.5.
			Assert.All(spawned, p => Assert.Equal(stand == car.busStand1, p.transform.position.x < 1));
		}
	}
}
