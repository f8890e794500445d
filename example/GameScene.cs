// The game scene, built in code as the engine would load it, with blank placeholders for the art
// and sound. The camera looks down on a floor 80 by 60 units at 10 screen pixels a unit, so
// screen pixel (400, 300) is world (0, 0) and the road runs along world z 0, screen y 300.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	public const string Name = "Game";
	public const int ActorLayer = 8;

	/// <summary>
	/// 22050 samples at 44100 Hz make a half-second mono clip. Every sound slot in the scene shares
	/// this one clip.
	/// </summary>
	public static readonly AudioClip Blank = AudioClip.Create("blank", 22050, 1, 44100, false);

	public static void Build()
	{
		// Centred at y -0.5 with height 1, the floor's top lies at y 0. The tests place a bought
		// item only over this floor.
		Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(80, 1, 60), true).tag = "Floor";

		// The road is built from its end backwards, so each point exists before the one that leads
		// to it: start -25, then -10, 5, 20, and the end at 35, where the exit box sits.
		Pathpoint exit = Point<Pathpoint>("Road end", new Vector3(35, 0, 0), null);
		Box("Exit", exit.transform.position, new Vector3(1, 2, 1), false).AddComponent<ExitPoint>();
		Pathpoint road = Point<Pathpoint_Road>("Road 3", new Vector3(20, 0, 0), exit);
		road = Point<Pathpoint_Road>("Road 2", new Vector3(5, 0, 0), road);
		road = Point<Pathpoint_Road>("Road 1", new Vector3(-10, 0, 0), road);
		Pathpoint first = Point<Pathpoint>("Road start", new Vector3(-25, 0, 0), road);

		Box("Castle entrance", new Vector3(0, 0, 12), new Vector3(4, 4, 4), false).AddComponent<CastleEntrance>();
		// This point sits where the entrance box is. A null next makes it a route end.
		Pathpoint castle = Point<Pathpoint>("Castle", new Vector3(0, 0, 12), null);
		Pathpoint patrol = Point<Pathpoint>("Patrol start", new Vector3(-15, 0, -12), null);
		// The two patrol points name each other, so the patrol runs back and forth between x -15
		// and 15 at z -12 and never ends.
		patrol.nextPathpoint = Point<Pathpoint>("Patrol end", new Vector3(15, 0, -12), patrol);

		Spawnpoint spawn = new GameObject("Spawn").AddComponent<Spawnpoint>();
		spawn.transform.position = new Vector3(-35, 0, 0);
		spawn.spawnPointType = SPAWNPOINTTYPE.TOWNSFOLK;

		GameObject master = new GameObject("GameMaster");
		master.AddComponent<AudioSource>();
		GameMaster gm = master.AddComponent<GameMaster>();
		gm.eatpersons = new[] { Blank };
		gm.spawnpoints = new List<Spawnpoint> { spawn };
		gm.townsfolk = new List<Townsfolk>();
		gm.firstPathpoint = first;
		gm.castlePathPoint = castle;
		gm.dragonslayerPatrolStart = patrol;
		gm.townsfolkParent = new GameObject("Townsfolk").transform;
		gm.reactionEffects = new GameObject[0];
		gm.spawnRateRange = new Vector2(6, 10);
		gm.spawnGroupSizeRange = new Vector2(2, 4);
		gm.goldTreasury = 100;
		// Folk gives every folk damage 5, so the slayer's and knight's damage is set after it.
		Dragonslayer slayer = Folk<Dragonslayer>("Dragonslayer", "Dragonslayer", 100).GetComponent<Dragonslayer>();
		slayer.damage = 100;
		slayer.timeToStrikeRange = new Vector2(20, 30);
		Townsfolk knight = Folk<Townsfolk>("Knight", "Knight", 60, "gold", "princess").GetComponent<Townsfolk>();
		knight.damage = 10;
		// The knight and slayer are made above and only listed here, so the list holds those same
		// prefabs, not copies.
		gm.folkToSpawn = new List<GameObject>
		{
			Folk<Townsfolk>("Peasant", "Peasant", 30, "gold", "princess"),
			Folk<Townsfolk>("Farmer", "Peasant", 30, "gold", "princess"),
			Folk<Townsfolk>("Monk", "Monk", 30, "generic"),
			knight.gameObject,
			slayer.gameObject,
			Folk<Townsfolk>("Merchant", "Merchant", 30, "gold", "princess"),
			Folk<Townsfolk>("Pilgrim", "Monk", 30, "generic", "gold"),
		};

		GameObject camera = new GameObject("Camera");
		camera.transform.position = new Vector3(0, 50, 0);
		GameObject marker = new GameObject("Placement marker");
		marker.AddComponent<SpriteRenderer>();
		GameObject input = new GameObject("PlayerInput");
		input.AddComponent<AudioSource>();
		PlayerInput player = input.AddComponent<PlayerInput>();
		player.playerCamera = camera.AddComponent<Camera>();
		player.trapParent = new GameObject("Traps").transform;
		player.buyPlacementThingy = marker;
		player.buyPlacementSprites = new[] { new Sprite(), new Sprite() };
		player.buildThing = Blank;

		GameObject canvas = new GameObject("UI");
		canvas.AddComponent<AudioSource>();
		UI ui = canvas.AddComponent<UI>();
		player.ui = ui;
		// Prices pair with items by index (spike trap 30, princess 50, gold bag 10), so both
		// arrays must keep the same order and length.
		ui.items = new[] { Item<SpikeTrap>("Spike trap", new Vector3(2, 0.5f, 2)), Item<Princess>("Princess", new Vector3(1, 2, 1)), Item<GoldBag>("Gold bag", new Vector3(1, 1, 1)) };
		ui.items[1].GetComponent<Princess>().cooeeys = new[] { Blank };
		// In the tests each gather moves 10 from the treasury to the hand, so two gathers hold 20.
		ui.items[2].GetComponent<GoldBag>().goldAmount = 10;
		ui.prices = new[] { 30, 50, 10 };
		ui.treasury = new GameObject("Treasury").AddComponent<Text>();
		ui.plunder = new GameObject("Plunder").AddComponent<Text>();
		ui.cursors = new[] { new Sprite() };
		ui.cursor = new GameObject("Cursor").AddComponent<Image>();
		ui.buttonclick = Blank;
		ui.error = Blank;
	}

	/// <summary>
	/// A scene object at position with a box collider, and a Rigidbody if body.
	/// </summary>
	public static GameObject Box(string name, Vector3 position, Vector3 size, bool body)
	{
		GameObject o = new GameObject(name);
		o.transform.position = position;
		o.AddComponent<BoxCollider>().size = size;
		if (body)
		{
			o.AddComponent<Rigidbody>();
		}
		return o;
	}

	public static Pathpoint Point<T>(string name, Vector3 position, Pathpoint next) where T : Pathpoint, new()
	{
		// The point is returned as a Pathpoint, so road points can be chained through the same
		// next argument.
		T point = Box(name, position, new Vector3(1, 2, 1), false).AddComponent<T>();
		point.nextPathpoint = next;
		return point;
	}

	/// <summary>
	/// A townsfolk prefab on the Actor layer: willpower 10 at a factor of 0.5 to 1.5, 5 to 15 gold,
	/// damage 5.
	/// </summary>
	public static GameObject Folk<T>(string name, string type, float health, params string[] likes) where T : Townsfolk, new()
	{
		GameObject prefab = GameObject.Prefab(name);
		prefab.layer = ActorLayer;
		prefab.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		prefab.AddComponent<Rigidbody>();
		prefab.AddComponent<NavMeshAgent>();
		prefab.AddComponent<Animator>();
		prefab.AddComponent<AudioSource>();
		T folk = prefab.AddComponent<T>();
		folk.characterType = type;
		folk.characterName = name;
		// The list is a copy of likes. With no likes, as for the Dragonslayer, it is empty.
		folk.lurePreferences = new List<string>(likes);
		folk.baseHealth = health;
		folk.damage = 5;
		folk.willpower = 10;
		// With willpower 10, this factor range gives 5 to 15.
		folk.willpowerRange = new Vector2(0.5f, 1.5f);
		folk.initialGoldRange = new Vector2(5, 15);
		// The chained assignment gives all five fields one shared array, so changing an element
		// through one field changes it for all.
		folk.sounds_InLove = folk.sounds_FoundGold = folk.sounds_Hurt = folk.sounds_Dead = folk.sounds_Attack = new[] { Blank };
		return prefab;
	}

	public static GameObject Item<T>(string name, Vector3 size) where T : PlaceableTrap, new()
	{
		GameObject prefab = GameObject.Prefab(name);
		prefab.AddComponent<BoxCollider>().size = size;
		prefab.AddComponent<Rigidbody>();
		prefab.AddComponent<Animator>();
		prefab.AddComponent<AudioSource>();
		prefab.AddComponent<T>().triggerSound = Blank;
		return prefab;
	}
}
