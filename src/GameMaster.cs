/*
 * Runs one round. After one frame it collects and initialises the townsfolk already in the scene,
 * waits, then spawns groups from the folkToSpawn queue at random intervals. State goes from
 * WAITINGTOSTART to INPROGRESS to ENDED, and while in progress the countdown runs and dragon
 * health and time are checked each frame. Other scripts use the static instance for path points,
 * dragon damage, kill rewards and the shared voice-line delay. LureActor is a static helper that
 * lures actors near a point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameMaster : MonoBehaviour
{

	public static GameMaster instance;

	public Transform townsfolkParent;

	public List<Spawnpoint> spawnpoints;
	public List<Townsfolk> townsfolk;
	public Pathpoint firstPathpoint;

	public List<GameObject> folkToSpawn;
	public Vector2 spawnRateRange;
	public Vector2 spawnGroupSizeRange;
	private float spawnTimer;
	private bool spawnEnabled;

	public List<string> folkKilled;
	public int goldEarned;
	public int goldTreasury;
	public int goldToWin;

	public float dragonDamage = 25;
	public float dragonHealth = 1000;

	public float gameTimeRemaining = 120;
	public Pathpoint castlePathPoint;
	public Pathpoint dragonslayerPatrolStart;

	public GameObject[] reactionEffects;

	public float audioVoiceDelay;

	private GAMESTATE GameState;
	private float gameStartTime = 1;

	public AudioSource audio;
	public AudioClip[] eatpersons;


	void Awake()
	{
		// Set in Awake so that Start and init code elsewhere can already reach
		// GameMaster.instance.
		instance = this;
	}

	void Start()
	{
		StartCoroutine(init());
		audio = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Initialisation function. Finds Townsfolk in the scene and initiates them, preparing the game.
	/// </summary>
	IEnumerator init()
	{

		folkKilled = new List<string>();
		// Waiting to the end of the frame lets other scene objects finish their own startup before
		// townsfolk are collected.
		yield return new WaitForEndOfFrame();
		foreach (Townsfolk tf in FindObjectsOfType<Townsfolk>())
		{
			townsfolk.Add(tf);
			tf.SetPathPoint(firstPathpoint);
			tf.init();
		}

		Event_ReadyToStart();

		// The game stays in WAITINGTOSTART for gameStartTime seconds, 1 by default, before
		// spawning and the countdown begin.
		yield return new WaitForSeconds(gameStartTime);
		Event_StartGame();
		yield break;
	}

	void Update()
	{
		if(spawnEnabled)
		{
			if(spawnTimer > 0)
			{
				spawnTimer -= Time.deltaTime;
			}
			else
			{
				// The timer starts at 0, so the first group appears on the frame spawning is
				// enabled; after that, each gap is a random span in spawnRateRange.
				spawnTimer = UnityEngine.Random.Range(spawnRateRange.x, spawnRateRange.y);
				SpawnGroup();
			}
		}
		if(GameState == GAMESTATE.INPROGRESS)
		{
			gameTimeRemaining -= Time.deltaTime;
			// The check runs only while in progress, so once ENDED the countdown stops.
			CheckVictoryOrDefeat();
		}
		// This is the shared voice lock that Townsfolk.PlayAudio reads; a new voice line can play
		// once it counts down to 0.
		if(audioVoiceDelay > 0)
		{
			audioVoiceDelay -= Time.deltaTime;
		}
	}

	#region Game Event Functions
	protected virtual void Event_ReadyToStart()
	{
		GameState = GAMESTATE.WAITINGTOSTART;
	}

	protected virtual void Event_StartGame()
	{
		GameState = GAMESTATE.INPROGRESS;
		spawnEnabled = true;
	}

	protected virtual void Event_EndGame()
	{
		GameState = GAMESTATE.ENDED;
	}
	#endregion

	protected virtual void CheckVictoryOrDefeat()
	{
		// Both checks run, so if the dragon dies as time runs out, both messages print and
		// Event_EndGame runs twice.
		if(dragonHealth <= 0)
		{
			print("you LOSE. good DAY sir");
			Event_EndGame();
		}

		if(gameTimeRemaining <= 0)
		{
			print("time's up!");
			Event_EndGame();
		}
	}

	/// <summary>
	/// Spawns a group of characters stored in 'folkToSpawn'
	/// </summary>
	private void SpawnGroup()
	{
		// The last TOWNSFOLK-type entry in the list wins.
		Spawnpoint s = null;
		foreach(Spawnpoint spawnpoint in spawnpoints)
		{
			if(spawnpoint.spawnPointType == SPAWNPOINTTYPE.TOWNSFOLK)
			{
				s = spawnpoint;
			}
		}
		// The cast truncates, so a range of (2, 5) yields 2, 3 or 4 members, and 5 only if the
		// maximum itself is drawn.
		int groupSize = (int)UnityEngine.Random.Range(spawnGroupSizeRange.x, spawnGroupSizeRange.y);
		for(int i = 0; i < groupSize; i++)
		{
			if(folkToSpawn.Count > 0)
			{

				// Member i is placed on a 2.5-unit circle around the spawn point at angle
				// 2πi/groupSize; for 4 members the angles are 0°, 90°, 180° and 270°.
				Vector3 circularOffset = s.gameObject.transform.position + (new Vector3(Mathf.Cos((2 * Mathf.PI / groupSize) * i) * 2.5f, 0, Mathf.Sin((2 * Mathf.PI / groupSize) * i) * 2.5f));
				GameObject folkSpawned = (GameObject)Instantiate(folkToSpawn[0], circularOffset, s.gameObject.transform.rotation, townsfolkParent);
				Townsfolk tf = folkSpawned.GetComponent<Townsfolk>();
				if(tf != null)
				{
					townsfolk.Add(tf);
					tf.SetPathPoint(firstPathpoint);
					tf.transform.SetParent(townsfolkParent);
					tf.init();
				}
				// folkToSpawn works as a queue taken from the front, so each prefab spawns once;
				// after it empties, later slots only print.
				folkToSpawn.RemoveAt(0);
			}
			else
			{
				print("all townsfolk have spawned!");
			}
		}
	}

	/// <summary>
	/// Lures actors that are within the radius of the lure origin point.
	/// </summary>
	/// <param name="lure">The Lure object that will be used to lure ILurable objects</param>
	/// <param name="lureOrigin">The point in world-space from which the Lure will project.</param>
	/// <returns>List of ILurable objects within range.</returns>
	public static List<ILurable> LureActor(Lure lure, Vector3 lureOrigin, GameObject toObject, GameObject lurer)
	{
		List<ILurable> luredFolk = new List<ILurable>();
		int luredCount = 0;
		// The cast has zero length, so it reports colliders on the Actor layer that overlap a
		// sphere of lureRadius around the origin.
		RaycastHit[] raycontainer = Physics.SphereCastAll(lureOrigin, lure.lureRadius, Vector3.up, 0, 1 << LayerMask.NameToLayer("Actor"));

		foreach (RaycastHit hit in raycontainer)
		{
			Debug.DrawLine(lureOrigin, hit.point, Color.cyan, 3);
			if (hit.rigidbody != null)
			{
				ILurable luredFolkItem = hit.rigidbody.GetComponent<ILurable>();
				if (luredFolkItem != null)
				{
					// Only actors whose GetLured returns true are listed, and that call may
					// already send them toward toObject.
					if (luredFolkItem.GetLured(lure, toObject))
					{
						luredCount++;
						luredFolk.Add(luredFolkItem);
					}
				}
			}
		}
		return luredFolk;
	}

	public void DragonAttack()
	{
		print("rawr");
	}

	public void DragonTakeDamage(float damage)
	{
		dragonHealth -= damage;
	}

	public void KilledTownsfolk(string folkType, int goldValue)
	{
		folkKilled.Add(folkType);
		goldEarned += goldValue;
		goldTreasury += goldValue;
		// Each kill plays one random clip from eatpersons directly, without the shared voice
		// delay.
		audio.clip = eatpersons[UnityEngine.Random.Range(0, eatpersons.Length)];
		audio.Play();
	}
}
