/*
 * Drives a computer-controlled fleet by layering sleep, steering, shooting and ship-adding logic
 * over the base Fleet. Every half second Update uses camera LOD tests to decide whether the fleet
 * sleeps. An awake fleet runs the player-killer chase and flee timers, refreshes its formation and
 * steers toward a direction read from its Perception child. FixedUpdate passes sleep changes on to
 * the ships, then moves, shoots and adds ships. The types array, indexed by AIType, switches these
 * behaviours on and off; a player killer keeps running even while asleep.
 */
using TMPro;
using UnityEngine;

public class AIFleet : Fleet
{
	public Vector2 shootDirection;

	float AutoShootTimeStamp;
	WaitForSeconds wfsAutoShoot;

	int count = 0;

	Vector2 targetDirection;
	Perception perception;
	public float lod0Timer;

	public bool playerKiller = false;

	public float directionTimeStamp;
	public float directionLookUpTimer;
	public float directionLookUpTimerRandomPart;
	public float directionLerpTimer;
	public float steeringForce;

	public float shootIdleTimer;
	public float fleeTimerForPK;
	public float chaseTimerForPK;
	public bool chasePK;

	public bool flee = false;

	public float addShipTimer;

	/// <summary>
	/// One flag per AIType value, indexed by casting the enum; Awake sizes it to the seven enum
	/// members.
	/// </summary>
	public bool[] types;
	bool isSleepStateChanged;

	public enum AIType { PlayerKiller, Ghost, NoFlee, Rival, Kamikaze, AutoShooter, ManualShipAdder }

	public AIFleet() { }

	void Awake()
	{
		perception = transform.GetChild(1).GetComponent<Perception>();
		namePlate = fh.transform.GetChild(0).GetComponent<TextMeshPro>();
		scorePlate = fh.transform.GetChild(1).GetComponent<TextMeshPro>();
		lod0Timer = Time.time;
		isAI = true;
		types = new bool[7];
	}

	void Start()
	{
		shootIdleTimer = Time.time;

		Initialize(Random.insideUnitCircle);
		wfsAutoShoot = new WaitForSeconds(Values.instance.CoolDown);
		AutoShootTimeStamp = Time.time;
		count = 0;
		flee = false;

		directionTimeStamp = Time.time;
		directionLookUpTimer = Values.instance.AIPerceptionLookUpTimer;
		directionLerpTimer = Values.instance.AIDirectionLerpTimer;
		directionLookUpTimerRandomPart = Values.instance.AIPerceptionLookUpTimerRandomPart;
		steeringForce = Values.instance.SteeringForce;
	}

	public override void Initialize(Vector2 moveDirection)
	{
		playerColor = GameManager.instance.colorList[Random.Range(0, GameManager.instance.colorList.Count)];
		name = GameManager.instance.names[Random.Range(0, GameManager.instance.names.Count)];

		// Integer Random.Range excludes its upper bound, so the first factor lies between half and
		// three times the initial count, minus one. For example, draws of 12 and a multiplier of 3
		// give 12*3-2 = 34 ships queued for AddShipsFromCounter.
		tempCounter = Random.Range(Values.instance.InitialShipCountInAFleet / 2, Values.instance.InitialShipCountInAFleet * 3) * (Random.Range(1, 5) + Random.Range(0, 1) * Random.Range(1, 20)) - 2;
		counter = 0;
		AddShipsFromCounter();
		addShipTimer = Time.time;

		ChangeDirection(moveDirection);
		timeStamp = Time.time;
		goingToDie = false;
		FixedUpdateStamp = Time.time;

		// Manual ship adders turn off automatic adding and instead get ships from FixedUpdate on
		// the AIAddShipTimer interval.
		AutoAddShips = !types[(int)AIType.ManualShipAdder];

		flee = false;

		// Gives 1 to 99, plus a second 1 to 99 when Random.Range(0, 2) returns 1. For example, 40
		// + 1*25 = 65.
		score = Random.Range(1, 100) + Random.Range(0, 2) * Random.Range(1, 100);

		fleeTimerForPK = Time.time;
		chaseTimerForPK = Time.time;

		namePlate.text = name;
		scorePlate.text = score.ToString();

		isOnBorder = false;
		isOutOfMap = false;
		outOfMapCounter = Values.instance.OutOfMapTimer;
	}

	public void GhostInitialize(Vector2 moveDirection)
	{
		goingToDie = false;
		addShipTimer = Time.time;

		playerColor = GameManager.instance.colorList[Random.Range(0, GameManager.instance.colorList.Count)];
		name = GameManager.instance.names[Random.Range(0, GameManager.instance.names.Count)];

		namePlate.text = name;

		// Ghosts respawn with exactly the configured ship count and a zero score and kill count,
		// unlike the randomised values in Initialize.
		tempCounter = Values.instance.InitialShipCountInAFleet;
		counter = 0;
		AddShipsFromCounter();

		ChangeDirection(moveDirection);
		timeStamp = Time.time;
		FixedUpdateStamp = Time.time;
		ghostMode = true;

		flee = false;

		GhostMode();

		score = 0;
		killCount = 0;
	}

	public override void RandomRespawn()
	{
		// The 2-unit inset keeps spawns off the area border.
		Vector2 pos = new Vector2(Random.Range(-Values.instance.AreaSize + 2, Values.instance.AreaSize - 2), Random.Range(-Values.instance.AreaSize + 2, Values.instance.AreaSize - 2));
		if (types[(int)AIType.Ghost])
		{
			ghostModeTimer = Time.time + Values.instance.GhostModeTime;
			FollowingCamera.instance.OrthographicBounds();
			// Ghosts reappear inside the current camera view, inset 2 units from its edges, so
			// they are spawned in sight of the player.
			pos = (Vector2)FollowingCamera.instance.transform.position + new Vector2(Random.Range(-FollowingCamera.instance.camBound.extents.x + 2, FollowingCamera.instance.camBound.extents.x - 2), Random.Range(-FollowingCamera.instance.camBound.extents.y + 2, FollowingCamera.instance.camBound.extents.y - 2));
			transform.GetChild(1).position = pos;
			transform.GetChild(2).position = pos;
			GhostInitialize(Random.insideUnitCircle);
		}
		else
		{
			// Non-ghosts are rerolled until the point falls outside LOD0, so they never pop into
			// view. The loop only ends if such positions exist in the area.
			while (FollowingCamera.instance.IsInsideOfLOD0(pos))
			{
				pos = new Vector2(Random.Range(-Values.instance.AreaSize + 2, Values.instance.AreaSize - 2), Random.Range(-Values.instance.AreaSize + 2, Values.instance.AreaSize - 2));
			}
			transform.GetChild(1).position = pos;
			transform.GetChild(2).position = pos;

			Initialize(Random.insideUnitCircle);
		}
	}

	protected override void FixedUpdate()
	{
		// Sleep state is pushed to every ship, so ship-level behaviour follows the fleet's LOD.
		if (isSleepStateChanged)
		{
			for (int i = 0; i < fh.shipsList.Count; i++)
			{
				fh.shipsList[i].Sleep(isSleeping);
			}
		}

		// Player killers skip the sleep gate and keep moving, shooting and adding ships when far
		// from the camera.
		if (!isSleeping || types[(int)AIType.PlayerKiller])
		{
			TrackMapState();

			base.FixedUpdate();

			fh.HandlerPosition();

			fh.RearrangeShips();

			if (Time.time > AutoShootTimeStamp && !goingToDie)
			{
				ShootEvents();
			}

			if (!AutoAddShips && Time.time > addShipTimer)
			{
				AddShipsFromCounter();
				addShipTimer = Time.time + Values.instance.AIAddShipTimer;
			}
		}
	}

	protected override void Update()
	{
		bool wasSleeping = isSleeping;
		// LOD checks run at most every 0.5 seconds. Outside LOD0 the fleet always sleeps. Inside
		// LOD0 it is awake only when also inside LOD, and the playerKiller flag is cleared.
		if (Time.time > lod0Timer && !types[(int)AIType.PlayerKiller])
		{
			if (FollowingCamera.instance.IsInsideOfLOD0(fh.transform.position))
			{
				if (FollowingCamera.instance.IsInsideOfLOD(fh.transform.position))
				{
					isSleeping = false;
				}
				else
				{
					isSleeping = true;
				}
				
				if (playerKiller)
				{
					playerKiller = false;
				}
			}
			else
			{
				isSleeping = true;
			}
			
			lod0Timer = Time.time + 0.5f;
		}
		if (wasSleeping != isSleeping)
		{
			isSleepStateChanged = true;
		}

		if (!isSleeping || types[(int)AIType.PlayerKiller])
		{
			if (types[(int)AIType.PlayerKiller])
			{
				// The two timers alternate. Once a flee period expires, a player fleet within 15
				// units (squared distance below 225) starts a chase for PlayerKillerChaseTimer.
				// When the chase expires, the same range check starts a flee.
				if (fleeTimerForPK < Time.time)
				{
					if (!chasePK)
					{
						if ((fh.transform.position - GameManager.instance.playerFleet.fh.transform.position).sqrMagnitude < 15 * 15)
						{
							chaseTimerForPK = Time.time + Values.instance.PlayerKillerChaseTimer;
							chasePK = true;
						}
					}
					if (flee)
					{
						flee = false;
					}
				}
				if (chaseTimerForPK < Time.time)
				{
					if (!flee)
					{
						if ((fh.transform.position - GameManager.instance.playerFleet.fh.transform.position).sqrMagnitude < 15 * 15)
						{
							fleeTimerForPK = Time.time + Values.instance.PlayerKillerFleeTimer;
							flee = true;
						}
					}
					if (chasePK)
					{
						chasePK = false;
					}
				}
			}
			else
			{
				// Non-killers drop flee 0.4 seconds before their next shot is allowed.
				if (Time.time > AutoShootTimeStamp - 0.4f)
				{
					flee = false;
				}
			}

			if (fh.timeStamp < Time.time && fh.needFormation)
			{
				fh.Form();
			}
			if (fh.randomTimeStamp < Time.time && Vector2.Angle(fh.moveDirection, moveDirection) > Values.instance.FormationRandomAngle)
			{
				fh.FormRandomize();
			}

			base.Update();

			if (directionTimeStamp < Time.time)
			{
				// Perception is sampled again only after the lookup interval plus a random extra,
				// which staggers lookups across fleets.
				targetDirection = perception.GetDirection();
				directionTimeStamp = Time.time + directionLookUpTimer + Random.Range(0f, directionLookUpTimerRandomPart);
			}

			// Each frame the heading moves a fraction directionLerpTimer of the way toward the
			// target. With 0.1, a 90-degree turn closes by about a tenth of the remaining gap each
			// frame.
			ChangeDirection(Vector2.Lerp(moveDirection, targetDirection, directionLerpTimer));
		}
	}

	void ShootEvents()
	{
		if (perception.closestAstroid != null || perception.closestEnemy != null)
		{
			if (types[(int)AIType.AutoShooter])
			{
				Shoot();
				// The next shot is gated on the base timeStamp.
				AutoShootTimeStamp = timeStamp;
				if (!types[(int)AIType.NoFlee])
				{
					if (perception.closestEnemy != null)
					{
						if (perception.closestEnemy.formationHandler != null)
						{
							// Flees when the enemy's heading points at this fleet within 30
							// degrees.
							if (Vector2.Angle(fh.transform.position - perception.closestEnemy.transform.position, perception.closestEnemy.formationHandler.moveDirection) < 30f)
							{
								flee = true;
							}
						}
					}
				}
			}
			else
			{
				// 800 squared is a range of about 28.3 units. The fleet fires at an enemy within
				// 30 degrees of its heading, at an asteroid within 15 degrees, or whenever the
				// idle timer has lapsed.
				if ((perception.closestEnemy != null && (perception.closestEnemy.transform.position - fh.transform.position).sqrMagnitude < 800f && Vector2.Angle(perception.closestEnemy.transform.position - fh.transform.position, moveDirection) < 30f) || 
					(perception.closestAstroid != null && (perception.closestAstroid.transform.position - fh.transform.position).sqrMagnitude < 800f && Vector2.Angle(perception.closestAstroid.transform.position - fh.transform.position, moveDirection) < 15f) ||
					(shootIdleTimer < Time.time))
				{
					Shoot();
					AutoShootTimeStamp = timeStamp;
					if (!types[(int)AIType.NoFlee])
					{
						if (perception.closestEnemy != null)
						{
							if (perception.closestEnemy.formationHandler != null)
							{
								if (Vector2.Angle(fh.transform.position - perception.closestEnemy.transform.position, perception.closestEnemy.formationHandler.moveDirection) < 30f)
								{
									flee = true;
								}
							}
						}
					}
					// Forces a shot at least every two cooldowns while any target is perceived.
					shootIdleTimer = Time.time + Values.instance.CoolDown * 2f;
				}
			}
		}
	}
}
