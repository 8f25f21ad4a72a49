/*
 * Drives a four-wheel bus with WheelColliders and runs the whole stage flow around it: menus, a
 * countdown timer, passenger pick-up and drop-off at three bus stands, coin rewards and level
 * unlocking. FixedUpdate combines keyboard axes with button flags (set by Forward, Backward, Left
 * and Right, cleared by Free and Straight) into motor, brake, friction and steer values. Update
 * counts the timer down, refreshes the labels, spins and places the wheel meshes and checks
 * whether the bus has stopped at a stand. A stop hands over to makePassengersToSit, which runs a
 * pick or drop round and, through Invoke, resumes play and the timer five seconds later; runTime
 * declares a win once both counts reach twice the stage number. Progress is kept in the
 * PlayerPrefs keys "PlayerCoins" and "levelsCompleted".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CarController : MonoBehaviour
{
	/// <summary>
	/// Default tuning values; Inspector values for the public fields replace them when the
	/// component is deserialized. torqueApplied is private, so its 300 stays in effect only until
	/// the first Update, where EnginSound overwrites it.
	/// </summary>
	public CarController()
	{
		this.heighestSteerSpeedAt = 70;
		this.maxTourqe = 1000;
		this.minTourqe = 500;
		this.descellaratoinSpeed = 100;
		this.maxSpeed = 200;
		this.maxSpeedReverse = -50;
		this.breakPowerFactor = 1000;
		this.torqueApplied = 300;
	}

	public WheelCollider WheelFR;
	public WheelCollider WheelFL;
	public WheelCollider WheelRR;
	public WheelCollider WheelRL;
	public Transform WheelTransformFR;
	public Transform WheelTransformFL;
	public Transform WheelTransformRR;
	public Transform WheelTransformRL;
	/// <summary>
	/// Captured at the end of Start, and restored by restartWithLevel and loadNextLevel.
	/// </summary>
	private Vector3 busInitialTransformPosition;
	private Quaternion busInitialTransformRotation;
	public Transform destination;
	public Transform arrow;
	/// <summary>
	/// Rigidbody speed at which steering reaches HighSpeedSteerAngle; Mathf.Lerp clamps the factor
	/// to 1 above this speed.
	/// </summary>
	public float heighestSteerSpeedAt;
	public float LowSpeedSteerAngle;
	public float HighSpeedSteerAngle;
	public float maxTourqe;
	public float minTourqe;
	public float descellaratoinSpeed;
	/// <summary>
	/// Derived from the rear wheels' rpm in each FixedUpdate and negative when rolling backward; it
	/// feeds the speed limits, the gearRatio lookup, the speed label and stop detection.
	/// </summary>
	public float currentSpeed;
	public float maxSpeed;
	public float maxSpeedReverse;
	public float breakPowerFactor;
	public Vector3 com;
	public Rigidbody rb;
	public GameObject BackLiteObject;
	public Material idelMaterialBacklite;
	public Material breakMaterialBacklite;
	public bool isBraked;
	/// <summary>
	/// Ascending speed thresholds read by EnginSound. With an empty array the index becomes -1 and
	/// torqueApplied becomes 490.
	/// </summary>
	public int[] gearRatio;
	public Texture2D speedoMeterDial;
	public Texture2D speedoMeterPointer;
	public GameObject collissionSound;
	/// <summary>
	/// Motor torque magnitude for the rear wheels, recomputed every Update by EnginSound.
	/// </summary>
	private float torqueApplied;
	/// <summary>
	/// The "my" pair holds normal grip and the "slip" pair holds the low grip used while braking
	/// against the direction of travel; setValues fills all four.
	/// </summary>
	private float mySidewayFriction;
	private float myForwardFriction;
	private float slipSidewayFriction;
	private float slipForwardFriction;
	/// <summary>
	/// Button flags. FixedUpdate ORs them with the keyboard axes, and they stay set until Free or
	/// Straight clears them.
	/// </summary>
	public bool isForward;
	public bool isBackward;
	public bool isLeft;
	public bool isRight;
	public float accelrator;
	public GameObject busCamera1;
	public GameObject busCamera2;
	public GameObject busCamera3;
	public bool isBusCamera1;
	public GameObject door1L;
	public GameObject door2L;
	public GameObject door1R;
	public GameObject door2R;
	public bool isDoorClosed;
	public GameObject BusSelectionCamera;
	public GameObject BusSelection;
	public GameObject gamePanel;
	public GameObject gameoverPanel;
	public GameObject startPanel;
	public GameObject pasuePanel;
	public GameObject objectivePanel;
	public GameObject loadingPanel;
	public GameObject objectiveText;
	public GameObject pickedText;
	public GameObject droppedText;
	public GameObject timerText;
	public GameObject nextLevelButton;
	public GameObject gameOverText;
	public GameObject speedText;
	public GameObject level1ButtonLocked;
	public GameObject level2ButtonLocked;
	public GameObject level3ButtonLocked;
	public GameObject level4ButtonLocked;
	public GameObject level5ButtonLocked;
	public GameObject level6ButtonLocked;
	public GameObject level7ButtonLocked;
	public GameObject level8ButtonLocked;
	public GameObject level9ButtonLocked;
	public GameObject level10ButtonLocked;
	public GameObject boy;
	public GameObject girl;
	public GameObject girl1;
	public GameObject passenger;
	public GameObject busStand1;
	public GameObject busStand2;
	public GameObject busStand3;
	public GameObject busStandPlatform1;
	public GameObject busStandPlatform2;
	public GameObject busStandPlatform3;
	/// <summary>
	/// Filled in Start with busStand1, busStand2 and busStand3 in that order; entries come back as
	/// object and are cast back to GameObject.
	/// </summary>
	private UnityScript.Lang.Array busStandsArray;
	public GameObject start_play_Panel;
	public GameObject start_select_Panel;
	public bool isGamePaused;
	public bool isTimerRunning;
	public bool isPick;
	/// <summary>
	/// Seconds left in the stage. Update ends the stage whenever this is at or below zero, so Start
	/// gives it a huge value to keep that check from firing before a stage sets a real limit.
	/// </summary>
	public float timeCount;
	/// <summary>
	/// Set from 1 to 10 by track selection. Both the pick target and the drop target are
	/// stageNumber * 2.
	/// </summary>
	public int stageNumber;
	public int totalPassengersPicked;
	public int totalPassengersDropped;
	/// <summary>
	/// setValues must run before any SetSlip call so that it captures the Inspector friction, and
	/// the stand array must be filled before Update starts polling it.
	/// </summary>
	public virtual void Start()
	{
		this.timeCount = 10000000;
		this.isPick = true;
		this.busStandsArray = new UnityScript.Lang.Array();
		this.totalPassengersPicked = 0;
		this.totalPassengersDropped = 0;
		// Indexing at the current length appends, so the array ends up holding the three stands at
		// indices 0, 1 and 2.
		this.busStandsArray[this.busStandsArray.length] = this.busStand1;
		this.busStandsArray[this.busStandsArray.length] = this.busStand2;
		this.busStandsArray[this.busStandsArray.length] = this.busStand3;
		this.com = new Vector3(0, -0.9F, 0.5F);
		this.busCamera1.SetActive(true);
		this.isDoorClosed = true;
		this.isBusCamera1 = true;
		this.busCamera3.SetActive(false);
		this.busCamera2.SetActive(false);
		this.rb = ((Rigidbody)this.GetComponent(typeof(Rigidbody)));
		this.setValues();
		this.showHomeMenu();
		this.busInitialTransformPosition = this.transform.position;
		this.busInitialTransformRotation = this.transform.rotation;
	}

	public virtual void setValues()
	{
		// Reads only the rear-right wheel; its stiffness values are taken as the grip for all four
		// wheels.
		this.myForwardFriction = this.WheelRR.forwardFriction.stiffness;
		this.mySidewayFriction = this.WheelRR.sidewaysFriction.stiffness;
		this.slipForwardFriction = this.WheelRR.sidewaysFriction.stiffness;
		// A sideways stiffness of 0.01 leaves almost no lateral grip while the braking branch of
		// FixedUpdate is active.
		this.slipSidewayFriction = 0.01F;
	}

	public virtual void SetSlip(float currentForwardFriction, float currentSidewayFriction)
	{
		// WheelFrictionCurve is a struct, so each curve is copied, changed and assigned back;
		// changing only the copy would leave the collider as it was.
		WheelFrictionCurve friction = this.WheelRR.forwardFriction;
		friction.stiffness = currentForwardFriction;
		this.WheelRR.forwardFriction = friction;
		friction = this.WheelFR.forwardFriction;
		friction.stiffness = currentForwardFriction;
		this.WheelFR.forwardFriction = friction;
		friction = this.WheelFL.forwardFriction;
		friction.stiffness = currentForwardFriction;
		this.WheelFL.forwardFriction = friction;
		friction = this.WheelRL.forwardFriction;
		friction.stiffness = currentForwardFriction;
		this.WheelRL.forwardFriction = friction;
		friction = this.WheelRR.sidewaysFriction;
		friction.stiffness = currentSidewayFriction;
		this.WheelRR.sidewaysFriction = friction;
		friction = this.WheelFR.sidewaysFriction;
		friction.stiffness = currentSidewayFriction;
		this.WheelFR.sidewaysFriction = friction;
		friction = this.WheelFL.sidewaysFriction;
		friction.stiffness = currentSidewayFriction;
		this.WheelFL.sidewaysFriction = friction;
		friction = this.WheelRL.sidewaysFriction;
		friction.stiffness = currentSidewayFriction;
		this.WheelRL.sidewaysFriction = friction;
	}

	public virtual void FixedUpdate()
	{
		// Average rear rpm scaled by radius. Example: radius 0.5 and rpm 100 and 120 give avg 110,
		// then 6*0.5*60*110/1000 = 19.8, which rounds to 20.
		this.currentSpeed = 6 * this.WheelRR.radius * 60 * (this.WheelRR.rpm + this.WheelRL.rpm) / 2 / 1000;
		this.currentSpeed = Mathf.Round(this.currentSpeed);
		// A button flag or a positive Vertical axis gives 1. Forward is tested first, so it wins
		// when both directions are held.
		if (this.isForward || !(UnityEngine.Input.GetAxis("Vertical") <= 0))
		{
			this.accelrator = 1;
		}
		else if (this.isBackward || !(UnityEngine.Input.GetAxis("Vertical") >= 0))
		{
			this.accelrator = -1;
		}
		else
		{
			this.accelrator = 0;
		}
		// Inside (maxSpeedReverse, maxSpeed), by default -50 to 200, motor torque is applied. At
		// or beyond either limit only the rear motor torque is zeroed, and the front brakes and
		// friction keep whatever values they last had.
		if (!((this.currentSpeed >= this.maxSpeed) || (this.currentSpeed <= this.maxSpeedReverse)))
		{
			// Braking branch: rolling forward faster than 1 while the Backward flag is set, or
			// backward faster than -1 while the Forward flag is set. Only the button flags count
			// here, not the keyboard axis. The front wheels brake at breakPowerFactor, the rear
			// wheels keep driving in the requested direction and grip drops to the slip values.
			if ((!(this.currentSpeed <= 1) && this.isBackward) || (!(this.currentSpeed >= -1) && this.isForward))
			{
				this.isBraked = true;
				this.WheelFL.brakeTorque = this.breakPowerFactor;
				this.WheelFR.brakeTorque = this.breakPowerFactor;
				this.WheelRL.motorTorque = this.torqueApplied * this.accelrator;
				this.WheelRR.motorTorque = this.torqueApplied * this.accelrator;
				this.SetSlip(this.slipForwardFriction, this.slipSidewayFriction);
			}
			else
			{
				// Normal driving: the front brakes are released and the captured grip is restored
				// every physics step.
				this.isBraked = false;
				this.WheelRL.motorTorque = this.torqueApplied * this.accelrator;
				this.WheelRR.motorTorque = this.torqueApplied * this.accelrator;
				this.WheelFL.brakeTorque = 0;
				this.WheelFR.brakeTorque = 0;
				this.SetSlip(this.myForwardFriction, this.mySidewayFriction);
			}
		}
		else
		{
			this.WheelRL.motorTorque = 0;
			this.WheelRR.motorTorque = 0;
		}
		// With no input the rear wheels brake at descellaratoinSpeed (100 by default) as drag; any
		// input releases them. This runs after the branch above, so it always decides the rear
		// brake torque.
		if (this.accelrator == 0)
		{
			this.WheelRL.brakeTorque = this.descellaratoinSpeed;
			this.WheelRR.brakeTorque = this.descellaratoinSpeed;
		}
		else
		{
			this.WheelRL.brakeTorque = 0;
			this.WheelRR.brakeTorque = 0;
		}
		// Example: LowSpeedSteerAngle 30, HighSpeedSteerAngle 10, velocity 35 and
		// heighestSteerSpeedAt 70 give a factor of 0.5 and a steer angle of 20 degrees; at 70 or
		// faster the angle stays at 10.
		float steerSpeedFactor = this.rb.velocity.magnitude / this.heighestSteerSpeedAt;
		float steerAngle = Mathf.Lerp(this.LowSpeedSteerAngle, this.HighSpeedSteerAngle, steerSpeedFactor);
		float steerDirection = 0;
		// Right is tested first, so it wins when both directions are held. With neither held the
		// direction stays 0 and the wheels are set straight.
		if (this.isRight || !(UnityEngine.Input.GetAxis("Horizontal") <= 0))
		{
			steerDirection = 1;
		}
		else if (this.isLeft || !(UnityEngine.Input.GetAxis("Horizontal") >= 0))
		{
			steerDirection = -1;
		}
		steerAngle *= steerDirection;
		this.WheelFR.steerAngle = steerAngle;
		this.WheelFL.steerAngle = steerAngle;
	}

	/// <summary>
	/// Only Free clears isForward, so each Forward call needs a matching Free call.
	/// </summary>
	public virtual void Forward()
	{
		this.isForward = true;
	}

	public virtual void Backward()
	{
		this.isBackward = true;
	}

	/// <summary>
	/// Only Straight clears isLeft, and it clears isRight at the same time.
	/// </summary>
	public virtual void Left()
	{
		this.isLeft = true;
	}

	public virtual void Right()
	{
		this.isRight = true;
	}

	public virtual void Straight()
	{
		this.isLeft = false;
		this.isRight = false;
	}

	public virtual void Free()
	{
		this.isBackward = false;
		this.isForward = false;
	}

	/// <summary>
	/// Only the decrement depends on isTimerRunning; the label refresh and the expiry check run
	/// every frame.
	/// </summary>
	public virtual void Update()
	{
		if (this.isTimerRunning)
		{
			this.timeCount = this.timeCount - Time.deltaTime;
		}
		// Example: timeCount 185.7 gives minutes 3 and seconds 5, shown as "Time 3:5" with no zero
		// padding.
		int minutes = ((int)(this.timeCount / 60));
		int seconds = ((int)(this.timeCount - (minutes * 60)));
		Text timerLabel = ((Text)this.timerText.GetComponent(typeof(Text)));
		timerLabel.text = "Time " + minutes.ToString() + ":" + seconds.ToString();
		// gameOver stops the timer but leaves timeCount at or below zero, so this branch runs
		// again each frame until selectTrack or selectTrackWithNameString sets a new limit.
		if (!(this.timeCount > 0))
		{
			this.Free();
			this.gameOver(false);
		}
		Text speedLabel = ((Text)this.speedText.GetComponent(typeof(Text)));
		// Example: currentSpeed 20 divided by 2.5 gives 8, shown as "8km/h".
		speedLabel.text = Mathf.Round(this.currentSpeed / 2.5F).ToString() + "km/h";
		this.isBusStoppedOnBusStop();
		// rpm/60*360*deltaTime is the number of degrees turned this frame. Example: 120 rpm with
		// deltaTime 0.02 gives 48 degrees about local x.
		this.WheelTransformFR.Rotate(this.WheelFR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		this.WheelTransformFL.Rotate(this.WheelFL.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		this.WheelTransformRR.Rotate(this.WheelRR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		this.WheelTransformRL.Rotate(this.WheelRL.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		// Yaw is the collider's steer angle minus the mesh's current local z angle, plus 180 for
		// the left mesh only; x keeps the spin applied above.
		float frontLeftYaw = this.WheelFL.steerAngle - this.WheelTransformFL.localEulerAngles.z + 180;
		Vector3 frontLeftAngles = this.WheelTransformFL.localEulerAngles;
		frontLeftAngles.y = frontLeftYaw;
		this.WheelTransformFL.localEulerAngles = frontLeftAngles;
		float frontRightYaw = this.WheelFR.steerAngle - this.WheelTransformFR.localEulerAngles.z;
		Vector3 frontRightAngles = this.WheelTransformFR.localEulerAngles;
		frontRightAngles.y = frontRightYaw;
		this.WheelTransformFR.localEulerAngles = frontRightAngles;
		this.Suspenssions();
		// Sets torqueApplied from currentSpeed, so the value takes effect in the next FixedUpdate.
		this.EnginSound();
	}

	public virtual void Suspenssions()
	{
		this.SuspenssionOfTyre(this.WheelTransformFL, this.WheelFL);
		this.SuspenssionOfTyre(this.WheelTransformFR, this.WheelFR);
		this.SuspenssionOfTyre(this.WheelTransformRL, this.WheelRL);
		this.SuspenssionOfTyre(this.WheelTransformRR, this.WheelRR);
	}

	/// <summary>
	/// Places the visible wheel mesh from a downward ray of length radius + suspensionDistance. On
	/// a hit, the wheel centre sits one radius above the hit point. With no hit, it hangs at full
	/// suspension travel, suspensionDistance below the collider's origin.
	/// </summary>
	public virtual void SuspenssionOfTyre(Transform WheelTR, WheelCollider Wheel)
	{
		RaycastHit hit = default(RaycastHit);
		Vector3 wheelPosition = default(Vector3);
		if (Physics.Raycast(Wheel.transform.position, -Wheel.transform.up, out hit, Wheel.radius + Wheel.suspensionDistance))
		{
			// Example: radius 0.5 and suspensionDistance 0.3 give a ray of 0.8. A hit 0.6 below
			// the origin puts the wheel centre 0.1 below the origin.
			wheelPosition = hit.point + (Wheel.transform.up * Wheel.radius);
		}
		else
		{
			wheelPosition = Wheel.transform.position - (Wheel.transform.up * Wheel.suspensionDistance);
		}
		WheelTR.position = wheelPosition;
	}

	public virtual void EnginSound()
	{
		// Finds the index of the first threshold above currentSpeed and caps it at the last index.
		// Example: thresholds {0,20,40,60} at speed 35 stop at index 2, giving 550+120 = 670.
		// Speed 100 runs past the end, is capped at 3 and gives 730. Speed -10 stops at 0 and
		// gives 550.
		int i = 0;
		for (; i < this.gearRatio.Length; i++)
		{
			if (!(this.gearRatio[i] <= this.currentSpeed))
			{
				break;
			}
		}
		if (i >= this.gearRatio.Length)
		{
			i = (this.gearRatio.Length - 1);
		}
		this.torqueApplied = 550 + i * 60;
	}

	public virtual void OnGUI()
	{
	}

	public virtual void OnCollisionEnter(Collision other)
	{
	}

	/// <summary>
	/// Toggles only between cameras 1 and 2. Camera 3 is switched on by a bus-stop stop and off by
	/// play and gameOver.
	/// </summary>
	public virtual void changeBusCamera()
	{
		if (this.isBusCamera1)
		{
			this.isBusCamera1 = false;
			this.busCamera1.SetActive(false);
			this.busCamera2.SetActive(true);
		}
		else
		{
			this.isBusCamera1 = true;
			this.busCamera1.SetActive(true);
			this.busCamera2.SetActive(false);
		}
	}

	public virtual void resetBus()
	{
		// Clears only the roll angle (z); position, pitch, yaw and velocities stay as they were.
		this.transform.rotation = Quaternion.Euler(this.transform.eulerAngles.x, this.transform.eulerAngles.y, 0);
	}

	public virtual void openCloseDoors()
	{
		// Each call flips isDoorClosed and moves door1L and door2L in opposite directions along
		// world z by one Lerp step. Example: deltaTime 0.02 gives t = 0.2, so each door moves 0.4
		// of its 2-unit span.
		if (this.isDoorClosed)
		{
			this.isDoorClosed = false;
			float door1Z = Mathf.Lerp(this.door1L.transform.position.z, this.door1L.transform.position.z + 2, 10 * Time.deltaTime);
			float door2Z = Mathf.Lerp(this.door2L.transform.position.z, this.door2L.transform.position.z - 2, 10 * Time.deltaTime);
			Vector3 door1Position = this.door1L.transform.position;
			door1Position.z = door1Z;
			this.door1L.transform.position = door1Position;
			Vector3 door2Position = this.door2L.transform.position;
			door2Position.z = door2Z;
			this.door2L.transform.position = door2Position;
		}
		else
		{
			this.isDoorClosed = true;
			float door1Z = Mathf.Lerp(this.door1L.transform.position.z, this.door1L.transform.position.z - 2, 10 * Time.deltaTime);
			float door2Z = Mathf.Lerp(this.door2L.transform.position.z, this.door2L.transform.position.z + 2, 10 * Time.deltaTime);
			Vector3 door1Position = this.door1L.transform.position;
			door1Position.z = door1Z;
			this.door1L.transform.position = door1Position;
			Vector3 door2Position = this.door2L.transform.position;
			door2Position.z = door2Z;
			this.door2L.transform.position = door2Position;
		}
	}

	/// <summary>
	/// Called from Start. It leaves the timer untouched, which stays stopped because isTimerRunning
	/// starts false.
	/// </summary>
	public virtual void showHomeMenu()
	{
		this.gamePanel.SetActive(false);
		this.gameoverPanel.SetActive(false);
		this.startPanel.SetActive(true);
		this.pasuePanel.SetActive(false);
		this.loadingPanel.SetActive(false);
		this.isGamePaused = true;
	}

	/// <summary>
	/// Shows the pause panel together with the start panel's play sub-panel, and stops the
	/// countdown.
	/// </summary>
	public virtual void pause()
	{
		this.gamePanel.SetActive(false);
		this.gameoverPanel.SetActive(false);
		this.startPanel.SetActive(false);
		this.pasuePanel.SetActive(true);
		this.isGamePaused = true;
		this.start_play_Panel.SetActive(true);
		this.start_select_Panel.SetActive(false);
		this.loadingPanel.SetActive(false);
		this.pauseTime();
	}

	/// <summary>
	/// Does not restart the timer. It also turns off the stop-view camera 3, which is why
	/// makePassengersToSit invokes it after a stand visit.
	/// </summary>
	public virtual void play()
	{
		this.gamePanel.SetActive(true);
		this.gameoverPanel.SetActive(false);
		this.startPanel.SetActive(false);
		this.pasuePanel.SetActive(false);
		this.isGamePaused = false;
		this.busCamera3.SetActive(false);
	}

	public virtual void playWithRunTimeNow()
	{
		// runTime runs before the panel switch, so any panel change gameOver(true) makes here is
		// then overwritten by the lines below.
		this.runTime();
		this.gamePanel.SetActive(true);
		this.gameoverPanel.SetActive(false);
		this.startPanel.SetActive(false);
		this.pasuePanel.SetActive(false);
		this.isGamePaused = false;
		this.busCamera3.SetActive(false);
	}

	public virtual void gameOver(bool win)
	{
		// Clears the drive flags first, so a held button no longer drives the bus on the result
		// screen.
		this.Free();
		this.pauseTime();
		Text gameOverLabel = ((Text)this.gameOverText.GetComponent(typeof(Text)));
		if (win)
		{
			UnityEngine.Debug.Log("Stage" + this.stageNumber);
			// Coins awarded per stage range from 1000 for stage 1 to 6000 for stage 10. A missing
			// key reads as 0, and any other stage number earns nothing.
			if (this.stageNumber == 1)
			{
				PlayerPrefs.SetInt("PlayerCoins", ((PlayerPrefs.GetInt("PlayerCoins") + 1000)));
			}
			else if (this.stageNumber == 2)
			{
				PlayerPrefs.SetInt("PlayerCoins", ((PlayerPrefs.GetInt("PlayerCoins") + 1300)));
			}
			else if (this.stageNumber == 3)
			{
				PlayerPrefs.SetInt("PlayerCoins", ((PlayerPrefs.GetInt("PlayerCoins") + 1500)));
			}
			else if (this.stageNumber == 4)
			{
				PlayerPrefs.SetInt("PlayerCoins", ((PlayerPrefs.GetInt("PlayerCoins") + 1700)));
			}
			else if (this.stageNumber == 5)
			{
				PlayerPrefs.SetInt("PlayerCoins", ((PlayerPrefs.GetInt("PlayerCoins") + 2000)));
			}
			else if (this.stageNumber == 6)
			{
				PlayerPrefs.SetInt("PlayerCoins", ((PlayerPrefs.GetInt("PlayerCoins") + 2500)));
			}
			else if (this.stageNumber == 7)
			{
				PlayerPrefs.SetInt("PlayerCoins", ((PlayerPrefs.GetInt("PlayerCoins") + 3000)));
			}
			else if (this.stageNumber == 8)
			{
				PlayerPrefs.SetInt("PlayerCoins", ((PlayerPrefs.GetInt("PlayerCoins") + 4000)));
			}
			else if (this.stageNumber == 9)
			{
				PlayerPrefs.SetInt("PlayerCoins", ((PlayerPrefs.GetInt("PlayerCoins") + 5000)));
			}
			else if (this.stageNumber == 10)
			{
				PlayerPrefs.SetInt("PlayerCoins", ((PlayerPrefs.GetInt("PlayerCoins") + 6000)));
			}
			// Keeps the highest stage won, so a replay never lowers it. Example: stored 4 and a
			// win at stage 2 leave 4.
			PlayerPrefs.SetInt("levelsCompleted", Mathf.Max(this.stageNumber, PlayerPrefs.GetInt("levelsCompleted", 0)));
			gameOverLabel.text = "Level Compelete";
			this.nextLevelButton.SetActive(true);
		}
		else
		{
			gameOverLabel.text = "Level Failed";
			this.nextLevelButton.SetActive(false);
		}
		this.gamePanel.SetActive(false);
		this.gameoverPanel.SetActive(true);
		this.startPanel.SetActive(false);
		this.pasuePanel.SetActive(false);
		this.isGamePaused = false;
		this.busCamera3.SetActive(false);
		this.loadingPanel.SetActive(false);
	}

	public virtual void hideAllPanels()
	{
		// Also releases the drive flags, so the bus stops receiving button input while the panels
		// are hidden.
		this.Free();
		this.gamePanel.SetActive(false);
		this.gameoverPanel.SetActive(false);
		this.startPanel.SetActive(false);
		this.pasuePanel.SetActive(false);
		this.loadingPanel.SetActive(false);
	}

	public virtual void mainMenu()
	{
		// Reloads the current scene, which discards all in-scene state; only PlayerPrefs values
		// survive.
		UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
	}

	public virtual void selectStage()
	{
		// A missing "SelectBus" key reads as 0, in which case the method does nothing.
		if (PlayerPrefs.GetInt("SelectBus") == 1)
		{
			this.BusSelectionCamera.SetActive(false);
			this.BusSelection.SetActive(false);
			this.loadLevelsButtons();
			this.gamePanel.SetActive(false);
			this.gameoverPanel.SetActive(false);
			this.startPanel.SetActive(true);
			this.pasuePanel.SetActive(false);
			this.start_play_Panel.SetActive(false);
			this.start_select_Panel.SetActive(true);
			this.isGamePaused = true;
		}
	}

	public virtual void selectTrack(Button btn)
	{
		// The stage comes from the button's GameObject name. A name outside "1" to "10" leaves
		// stageNumber and timeCount unchanged. From stage 3 on, these limits differ from
		// selectTrackWithNameString (stage 3 gets 240 s here and 300 s there).
		string name = btn.name;
		if (name == "1")
		{
			this.stageNumber = 1;
			this.timeCount = 180;
		}
		else if (name == "2")
		{
			this.stageNumber = 2;
			this.timeCount = 240;
		}
		else if (name == "3")
		{
			this.stageNumber = 3;
			this.timeCount = 240;
		}
		else if (name == "4")
		{
			this.stageNumber = 4;
			this.timeCount = 300;
		}
		else if (name == "5")
		{
			this.stageNumber = 5;
			this.timeCount = 300;
		}
		else if (name == "6")
		{
			this.stageNumber = 6;
			this.timeCount = 360;
		}
		else if (name == "7")
		{
			this.stageNumber = 7;
			this.timeCount = 360;
		}
		else if (name == "8")
		{
			this.stageNumber = 8;
			this.timeCount = 420;
		}
		else if (name == "9")
		{
			this.stageNumber = 9;
			this.timeCount = 420;
		}
		else if (name == "10")
		{
			this.stageNumber = 10;
			this.timeCount = 480;
		}
		// play shows the game panel, then showLoadingPanel schedules hideLoadingPanel after 5 s,
		// which schedules hideObjective 3 s later. The countdown therefore starts about 8 s after
		// selection.
		this.isPick = true;
		this.play();
		this.showLoadingPanel();
		Text objectiveLabel = ((Text)this.objectiveText.GetComponent(typeof(Text)));
		// Example: stage 4 asks for 8 pickups and 8 drops.
		objectiveLabel.text = "Your Objective is To Pick " + (this.stageNumber * 2) + " Passengers and drop " + (this.stageNumber * 2) + " Passengers on the Bus stop.\nBest Of Luck!";
		this.pauseTime();
		Text pickedLabel = ((Text)this.pickedText.GetComponent(typeof(Text)));
		Text droppedLabel = ((Text)this.droppedText.GetComponent(typeof(Text)));
		// The counters are not reset here; restartWithLevel and loadNextLevel zero them before
		// calling in.
		pickedLabel.text = "Passengers Picked : " + this.totalPassengersPicked + "/" + (this.stageNumber * 2);
		droppedLabel.text = "Passengers Dropped: " + this.totalPassengersDropped + "/" + (this.stageNumber * 2);
	}

	/// <summary>
	/// Used for restarts and the next stage. After stage 10, loadNextLevel passes "11", which
	/// matches no branch, so stageNumber stays 10 and timeCount keeps its leftover value.
	/// </summary>
	public virtual void selectTrackWithNameString(string name)
	{
		if (name == "1")
		{
			this.stageNumber = 1;
			this.timeCount = 180;
		}
		else if (name == "2")
		{
			this.stageNumber = 2;
			this.timeCount = 240;
		}
		else if (name == "3")
		{
			this.stageNumber = 3;
			this.timeCount = 300;
		}
		else if (name == "4")
		{
			this.stageNumber = 4;
			this.timeCount = 360;
		}
		else if (name == "5")
		{
			this.stageNumber = 5;
			this.timeCount = 360;
		}
		else if (name == "6")
		{
			this.stageNumber = 6;
			this.timeCount = 420;
		}
		else if (name == "7")
		{
			this.stageNumber = 7;
			this.timeCount = 420;
		}
		else if (name == "8")
		{
			this.stageNumber = 8;
			this.timeCount = 480;
		}
		else if (name == "9")
		{
			this.stageNumber = 9;
			this.timeCount = 480;
		}
		else if (name == "10")
		{
			this.stageNumber = 10;
			this.timeCount = 540;
		}
		this.isPick = true;
		this.play();
		this.showLoadingPanel();
		Text objectiveLabel = ((Text)this.objectiveText.GetComponent(typeof(Text)));
		objectiveLabel.text = "Your Objective is To Pick " + (this.stageNumber * 2) + " Passenger and drop " + (this.stageNumber * 2) + " Passengers on the Bus stops.\nBest Of Luck!";
		this.pauseTime();
		Text pickedLabel = ((Text)this.pickedText.GetComponent(typeof(Text)));
		Text droppedLabel = ((Text)this.droppedText.GetComponent(typeof(Text)));
		pickedLabel.text = "Passengers Picked : " + this.totalPassengersPicked + "/" + (this.stageNumber * 2);
		droppedLabel.text = "Passengers Dropped: " + this.totalPassengersDropped + "/" + (this.stageNumber * 2);
	}

	public virtual void showObjective()
	{
		// The countdown stays stopped while the objective panel is shown.
		this.pauseTime();
		this.objectivePanel.SetActive(true);
	}

	public virtual void hideObjective()
	{
		this.runTime();
		this.objectivePanel.SetActive(false);
	}

	public virtual void pauseTime()
	{
		this.isTimerRunning = false;
	}

	/// <summary>
	/// Also serves as the win check, run after every stand visit and during the stage start
	/// sequence. Example: stage 3 needs at least 6 picked and at least 6 dropped.
	/// </summary>
	public virtual void runTime()
	{
		this.isTimerRunning = true;
		if (this.totalPassengersPicked >= this.stageNumber * 2 && this.totalPassengersDropped >= this.stageNumber * 2)
		{
			this.gameOver(true);
		}
	}

	public virtual void isBusStoppedOnBusStop()
	{
		int i = default(int);
		int j = default(int);
		for (i = 0; i < this.busStandsArray.length; i++)
		{
			GameObject stand = this.busStandsArray[i] as GameObject;
			// Stop test: |currentSpeed| under 10 and the bus within 4 units of an active stand on
			// both x and z, which makes a square area. Example: bus (10,0,5) and stand (12,0,2)
			// give dx 2 and dz 3, so the stop triggers.
			if (!(Mathf.Abs(this.currentSpeed) >= 10))
			{
				if (!(Mathf.Abs(this.transform.position.x - stand.transform.position.x) >= 4))
				{
					if (!(Mathf.Abs(this.transform.position.z - stand.transform.position.z) >= 4) && stand.activeInHierarchy)
					{
						this.hideAllPanels();
						this.Free();
						// Only angular velocity is zeroed; the linear velocity is already low
						// because of the speed test.
						this.rb.angularVelocity = Vector3.zero;
						this.pauseTime();
						this.makePassengersToSit(stand);
						this.busCamera3.SetActive(true);
						// Deactivates the visited stand and reactivates the others, so the next
						// stop must be at a different stand.
						for (j = 0; j < this.busStandsArray.length; j++)
						{
							GameObject otherStand = this.busStandsArray[j] as GameObject;
							if (stand == otherStand)
							{
								otherStand.SetActive(false);
							}
							else
							{
								otherStand.SetActive(true);
							}
						}
					}
				}
			}
		}
	}

	public virtual void makePassengersToSit(GameObject stand)
	{
		// && binds tighter than ||, so a drop round runs when (!isPick and dropped <= target) or
		// picked >= target. Example at target 4: the first stop picks (isPick starts true), the
		// next stop drops, and once 4 have been picked every later stop drops.
		if (!this.isPick && this.totalPassengersDropped <= this.stageNumber * 2 || this.totalPassengersPicked >= this.stageNumber * 2)
		{
			this.isPick = true;
			// Random.Range with ints excludes the maximum, so each round moves 2, 3 or 4
			// passengers.
			int currentPassengersToDrop = UnityEngine.Random.Range(2, 5);
			this.totalPassengersDropped += currentPassengersToDrop;
			int i = default(int);
			for (i = 0; i < currentPassengersToDrop; i++)
			{
				// Gives 1, 2 or 3, which selects the boy, girl or girl1 prefab.
				int personNumber = UnityEngine.Random.Range(1, 4);
				if (personNumber == 1)
				{
					// Dropped passengers appear 0.5 units off the bus on x and z.
					this.passenger = ((GameObject)UnityEngine.Object.Instantiate(this.boy, new Vector3(this.transform.position.x + 0.5F, this.transform.position.y, this.transform.position.z + 0.5F), Quaternion.identity));
				}
				else if (personNumber == 2)
				{
					this.passenger = ((GameObject)UnityEngine.Object.Instantiate(this.girl, new Vector3(this.transform.position.x + 0.5F, this.transform.position.y, this.transform.position.z + 0.5F), Quaternion.identity));
				}
				else
				{
					this.passenger = ((GameObject)UnityEngine.Object.Instantiate(this.girl1, new Vector3(this.transform.position.x + 0.5F, this.transform.position.y, this.transform.position.z + 0.5F), Quaternion.identity));
				}
				// Stands are matched by reference, and the target is the stand's platform offset
				// by a random 0 to 2 units on x and z.
				if (stand == this.busStand1)
				{
					this.passenger.GetComponent<PersonAnimation>().carReached(new Vector3(this.busStandPlatform1.transform.position.x + UnityEngine.Random.Range(0F, 2F), this.busStandPlatform1.transform.position.y, this.busStandPlatform1.transform.position.z + UnityEngine.Random.Range(0F, 2F)));
				}
				else if (stand == this.busStand2)
				{
					this.passenger.GetComponent<PersonAnimation>().carReached(new Vector3(this.busStandPlatform2.transform.position.x + UnityEngine.Random.Range(0F, 2F), this.busStandPlatform2.transform.position.y, this.busStandPlatform2.transform.position.z + UnityEngine.Random.Range(0F, 2F)));
				}
				else if (stand == this.busStand3)
				{
					this.passenger.GetComponent<PersonAnimation>().carReached(new Vector3(this.busStandPlatform3.transform.position.x + UnityEngine.Random.Range(0F, 2F), this.busStandPlatform3.transform.position.y, this.busStandPlatform3.transform.position.z + UnityEngine.Random.Range(0F, 2F)));
				}
			}
		}
		else
		{
			this.isPick = false;
			// Pick round: passengers spawn on the visited stand's platform and get the bus
			// position as their target.
			int currentPassengersToPick = UnityEngine.Random.Range(2, 5);
			this.totalPassengersPicked += currentPassengersToPick;
			int i = default(int);
			for (i = 0; i < currentPassengersToPick; i++)
			{
				if (stand == this.busStand1)
				{
					int personNumber = UnityEngine.Random.Range(1, 4);
					if (personNumber == 1)
					{
						this.passenger = ((GameObject)UnityEngine.Object.Instantiate(this.boy, new Vector3(this.busStandPlatform1.transform.position.x + UnityEngine.Random.Range(0F, 2F), this.busStandPlatform1.transform.position.y, this.busStandPlatform1.transform.position.z + UnityEngine.Random.Range(0F, 2F)), Quaternion.identity));
					}
					else if (personNumber == 2)
					{
						this.passenger = ((GameObject)UnityEngine.Object.Instantiate(this.girl, new Vector3(this.busStandPlatform1.transform.position.x + UnityEngine.Random.Range(0F, 2F), this.busStandPlatform1.transform.position.y, this.busStandPlatform1.transform.position.z + UnityEngine.Random.Range(0F, 2F)), Quaternion.identity));
					}
					else
					{
						this.passenger = ((GameObject)UnityEngine.Object.Instantiate(this.girl1, new Vector3(this.busStandPlatform1.transform.position.x + UnityEngine.Random.Range(0F, 2F), this.busStandPlatform1.transform.position.y, this.busStandPlatform1.transform.position.z + UnityEngine.Random.Range(0F, 2F)), Quaternion.identity));
					}
				}
				else if (stand == this.busStand2)
				{
					int personNumber = UnityEngine.Random.Range(1, 4);
					if (personNumber == 1)
					{
						this.passenger = ((GameObject)UnityEngine.Object.Instantiate(this.boy, new Vector3(this.busStandPlatform2.transform.position.x + UnityEngine.Random.Range(0F, 2F), this.busStandPlatform2.transform.position.y, this.busStandPlatform2.transform.position.z + UnityEngine.Random.Range(0F, 2F)), Quaternion.identity));
					}
					else if (personNumber == 2)
					{
						this.passenger = ((GameObject)UnityEngine.Object.Instantiate(this.girl, new Vector3(this.busStandPlatform2.transform.position.x + UnityEngine.Random.Range(0F, 2F), this.busStandPlatform2.transform.position.y, this.busStandPlatform2.transform.position.z + UnityEngine.Random.Range(0F, 2F)), Quaternion.identity));
					}
					else
					{
						this.passenger = ((GameObject)UnityEngine.Object.Instantiate(this.girl1, new Vector3(this.busStandPlatform2.transform.position.x + UnityEngine.Random.Range(0F, 2F), this.busStandPlatform2.transform.position.y, this.busStandPlatform2.transform.position.z + UnityEngine.Random.Range(0F, 2F)), Quaternion.identity));
					}
				}
				else if (stand == this.busStand3)
				{
					int personNumber = UnityEngine.Random.Range(1, 4);
					if (personNumber == 1)
					{
						this.passenger = ((GameObject)UnityEngine.Object.Instantiate(this.boy, new Vector3(this.busStandPlatform3.transform.position.x + UnityEngine.Random.Range(0F, 2F), this.busStandPlatform3.transform.position.y, this.busStandPlatform3.transform.position.z + UnityEngine.Random.Range(0F, 2F)), Quaternion.identity));
					}
					else if (personNumber == 2)
					{
						this.passenger = ((GameObject)UnityEngine.Object.Instantiate(this.girl, new Vector3(this.busStandPlatform3.transform.position.x + UnityEngine.Random.Range(0F, 2F), this.busStandPlatform3.transform.position.y, this.busStandPlatform3.transform.position.z + UnityEngine.Random.Range(0F, 2F)), Quaternion.identity));
					}
					else
					{
						this.passenger = ((GameObject)UnityEngine.Object.Instantiate(this.girl1, new Vector3(this.busStandPlatform3.transform.position.x + UnityEngine.Random.Range(0F, 2F), this.busStandPlatform3.transform.position.y, this.busStandPlatform3.transform.position.z + UnityEngine.Random.Range(0F, 2F)), Quaternion.identity));
					}
				}
				this.passenger.GetComponent<PersonAnimation>().carReached(new Vector3(this.transform.position.x + 0.5F, this.transform.position.y, this.transform.position.z + 0.5F));
			}
		}
		Text pickedLabel = ((Text)this.pickedText.GetComponent(typeof(Text)));
		Text droppedLabel = ((Text)this.droppedText.GetComponent(typeof(Text)));
		pickedLabel.text = "Passengers Picked : " + this.totalPassengersPicked + "/" + (this.stageNumber * 2);
		droppedLabel.text = "Passengers Dropped: " + this.totalPassengersDropped + "/" + (this.stageNumber * 2);
		// Both calls use method names as strings, so renaming play or runTime stops them from
		// running without a compile error. After 5 s, play restores the game panel and turns off
		// camera 3, and runTime restarts the countdown and checks for a win.
		this.Invoke("play", 5);
		this.Invoke("runTime", 5);
	}

	public virtual void restartWithLevel()
	{
		// Restores position and rotation only; Rigidbody velocities are left as they are.
		this.transform.position = this.busInitialTransformPosition;
		this.transform.rotation = this.busInitialTransformRotation;
		this.totalPassengersPicked = 0;
		this.totalPassengersDropped = 0;
		int i = default(int);
		// Every stand becomes active again, so any stand can be the first stop.
		for (i = 0; i < this.busStandsArray.length; i++)
		{
			GameObject stand = this.busStandsArray[i] as GameObject;
			stand.SetActive(true);
		}
		Text pickedLabel = ((Text)this.pickedText.GetComponent(typeof(Text)));
		Text droppedLabel = ((Text)this.droppedText.GetComponent(typeof(Text)));
		pickedLabel.text = "Passengers Picked : " + this.totalPassengersPicked + "/" + (this.stageNumber * 2);
		droppedLabel.text = "Passengers Dropped: " + this.totalPassengersDropped + "/" + (this.stageNumber * 2);
		this.selectTrackWithNameString(this.stageNumber.ToString());
	}

	/// <summary>
	/// Starts the stage after stageNumber, which restartWithLevel replays.
	/// </summary>
	public virtual void loadNextLevel()
	{
		// Same reset as restartWithLevel, but it selects the following stage.
		this.transform.position = this.busInitialTransformPosition;
		this.transform.rotation = this.busInitialTransformRotation;
		this.totalPassengersPicked = 0;
		this.totalPassengersDropped = 0;
		int i = default(int);
		for (i = 0; i < this.busStandsArray.length; i++)
		{
			GameObject stand = this.busStandsArray[i] as GameObject;
			stand.SetActive(true);
		}
		Text pickedLabel = ((Text)this.pickedText.GetComponent(typeof(Text)));
		Text droppedLabel = ((Text)this.droppedText.GetComponent(typeof(Text)));
		pickedLabel.text = "Passengers Picked : " + this.totalPassengersPicked + "/" + (this.stageNumber * 2);
		droppedLabel.text = "Passengers Dropped: " + this.totalPassengersDropped + "/" + (this.stageNumber * 2);
		this.selectTrackWithNameString((this.stageNumber + 1).ToString());
	}

	public virtual void showLoadingPanel()
	{
		// Stops the countdown for the 5 s the loading panel is shown.
		this.loadingPanel.SetActive(true);
		this.pauseTime();
		this.Invoke("hideLoadingPanel", 5);
	}

	public virtual void hideLoadingPanel()
	{
		this.loadingPanel.SetActive(false);
		// runTime's win check runs here, but showObjective then stops the timer again until
		// hideObjective runs 3 s later.
		this.runTime();
		this.showObjective();
		this.Invoke("hideObjective", 3);
	}

	public virtual void loadLevelsButtons()
	{
		// Level N+1 unlocks once levelsCompleted is at least N, so level 1 is unlocked from the
		// default 0. Example: 3 hides the locks on levels 1 to 4. Locks are only hidden here,
		// never shown again.
		int levelsCompleted = PlayerPrefs.GetInt("levelsCompleted", 0);
		if (levelsCompleted >= 0)
		{
			this.level1ButtonLocked.SetActive(false);
		}
		if (levelsCompleted >= 1)
		{
			this.level2ButtonLocked.SetActive(false);
		}
		if (levelsCompleted >= 2)
		{
			this.level3ButtonLocked.SetActive(false);
		}
		if (levelsCompleted >= 3)
		{
			this.level4ButtonLocked.SetActive(false);
		}
		if (levelsCompleted >= 4)
		{
			this.level5ButtonLocked.SetActive(false);
		}
		if (levelsCompleted >= 5)
		{
			this.level6ButtonLocked.SetActive(false);
		}
		if (levelsCompleted >= 6)
		{
			this.level7ButtonLocked.SetActive(false);
		}
		if (levelsCompleted >= 7)
		{
			this.level8ButtonLocked.SetActive(false);
		}
		if (levelsCompleted >= 8)
		{
			this.level9ButtonLocked.SetActive(false);
		}
		if (levelsCompleted >= 9)
		{
			this.level10ButtonLocked.SetActive(false);
		}
	}
}
