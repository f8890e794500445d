/*
 * Drives the game scene through the Play helpers and checks the GameMaster, townsfolk and
 * dragonslayer as time passes. Most tests begin with Play.Load, which restarts the host and loads
 * the scene with an empty spawn list. They place prefabs before the first frame so that
 * initialisation picks them up. They then advance time with Play.Run or Play.Until and assert on
 * fields or on captured console output. Handlers added to static events are removed again inside
 * the same test, so later tests run without them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu, the game's run and the townsfolk's rules, on the example's game scene.
/// </summary>
public class GameTests
{
	[Fact]
	public void TheMenuStartsTheGameAndExits()
	{
		Program.Start();
		Play.Do("StartGame Game");
		Assert.Empty(Play.All<MainMenu>());
		// Another test shows the timer starting a second after the scene starts, so 1.5 seconds is
		// enough to see the clock drop below 120.
		Play.Run(1.5f);
		Assert.True(GameMaster.instance.gameTimeRemaining < 120);

		bool quit = false;
		// The lambda is kept in a variable so the exact same delegate can be removed from the
		// static Application.quitting event afterwards.
		Action onQuit = () => quit = true;
		Program.Start();
		Application.quitting += onQuit;
		Play.Do("ExitGame");
		Application.quitting -= onQuit;
		Assert.True(quit);
	}

	[Fact]
	public void GameStartInitialisesFolkInTheSceneAndStartsASecondLater()
	{
		GameMaster gm = Play.Load();
		// Play.Load empties folkToSpawn, so this single entry is the only folk queued to spawn.
		gm.folkToSpawn.Add(Play.Folk(1));
		Townsfolk tf = Play.Place<Townsfolk>(Play.Folk(1), -30, -20);
		Play.Run(0.5f);
		Assert.Same(gm, GameMaster.instance);
		Assert.Equal(new[] { tf }, gm.townsfolk);
		Assert.Same(gm.firstPathpoint, tf.nextPathpoint);
		Assert.Equal(30, tf.health);
		Assert.Equal(120, gm.gameTimeRemaining);
		Play.Run(1);
		Assert.True(gm.gameTimeRemaining < 120);
		// The placed folk plus the one spawned from folkToSpawn make two.
		Assert.Equal(2, gm.townsfolk.Count);
	}

	[Fact]
	public void SpawningTakesGroupsFromTheFrontOntoACircleAtTheLastTownsfolkSpawnpoint()
	{
		GameMaster gm = Play.Load();
		Spawnpoint last = new GameObject("Spawn 2").AddComponent<Spawnpoint>();
		last.transform.position = new Vector3(-30, 0, 10);
		Spawnpoint ending = new GameObject("Spawn 3").AddComponent<Spawnpoint>();
		ending.spawnPointType = SPAWNPOINTTYPE.ENDING;
		gm.spawnpoints.AddRange(new[] { last, ending });
		for (int i = 0; i < 4; i++)
		{
			gm.folkToSpawn.Add(Play.Folk(1));
			gm.folkToSpawn[i].name = "F" + i;
		}
		// Equal bounds on both ranges make each group exactly 3 folk and each gap exactly 2
		// seconds, so the counts below are fixed.
		gm.spawnGroupSizeRange = new Vector2(3, 3);
		gm.spawnRateRange = new Vector2(2, 2);
		// Play.Until's default limit of 30 seconds applies here.
		Assert.True(Play.Until(() => gm.townsfolk.Count > 0));
		Assert.Equal(3, gm.townsfolk.Count);
		for (int i = 0; i < 3; i++)
		{
			Townsfolk tf = gm.townsfolk[i];
			Assert.Equal("F" + i + "(Clone)", tf.gameObject.name);
			Vector3 offset = tf.transform.position - last.transform.position;
			// Three folk sit 120 degrees apart on a circle of radius 2.5. For i = 1 the offset is
			// x = 2.5 * cos 120° = -1.25 and z = 2.5 * sin 120° ≈ 2.165.
			Assert.Equal(2.5f * Mathf.Cos(2 * Mathf.PI / 3 * i), offset.x, 3);
			Assert.Equal(2.5f * Mathf.Sin(2 * Mathf.PI / 3 * i), offset.z, 3);
			Assert.Same(gm.townsfolkParent, tf.transform.parent);
			Assert.Same(gm.firstPathpoint, tf.nextPathpoint);
		}
		// A further 2.1 seconds covers one more 2-second gap, which spawns F3, the only folk left
		// of the four.
		string printed = Play.Printed(() => Play.Run(2.1f));
		Assert.Equal("F3(Clone)", gm.townsfolk[3].gameObject.name);
		Assert.Equal(2, Play.Count(printed, "all townsfolk have spawned!"));
	}

	[Fact]
	public void PointsHandOnOnlyFolkHeadingForThemAndARouteEndKeepsThem()
	{
		GameMaster gm = Play.Load();
		Townsfolk walker = Play.Place<Townsfolk>(Play.Folk(1), -30, 0);
		Townsfolk passer = Play.Place<Townsfolk>(Play.Folk(1), -20, 0);
		Townsfolk stayer = Play.Place<Townsfolk>(Play.Folk(1), -30, -20);
		Pathpoint end = GameScene.Point<Pathpoint>("End", new Vector3(-30, 0, -25), null);
		Play.Run(0.1f);
		Pathpoint road1 = gm.firstPathpoint.nextPathpoint;
		// The passer is sent two points beyond road1. It should then walk past road1 without
		// taking it as its next point.
		passer.SetPathPoint(road1.nextPathpoint.nextPathpoint);
		stayer.SetPathPoint(end);
		Assert.True(Play.Until(() => walker.nextPathpoint != gm.firstPathpoint, 5));
		Assert.Same(road1, walker.nextPathpoint);
		Assert.True(Play.Until(() => passer.transform.position.x > -9, 5));
		Assert.Same(road1.nextPathpoint.nextPathpoint, passer.nextPathpoint);
		Assert.Same(end, stayer.nextPathpoint);
		Assert.Equal(-25, stayer.transform.position.z, 3);
	}

	[Fact]
	public void FolkReachingTheExitDespawnAtOnceWithNoGold()
	{
		GameMaster gm = Play.Load();
		Townsfolk tf = Play.Place<Townsfolk>(Play.Folk(1), 35, 0);
		int removed = 0;
		Townsfolk.TownsfolkRemoved onRemoved = () => removed++;
		Townsfolk.TownsfolkRemoved_Event += onRemoved;
		// A single frame at x = 35 is enough for the folk to reach the exit and be removed.
		Play.Run(Program.FrameTime);
		Townsfolk.TownsfolkRemoved_Event -= onRemoved;
		Assert.True(Play.Gone(tf));
		Assert.Equal(1, removed);
		Assert.Equal(0, gm.goldEarned);
		Assert.Equal(100, gm.goldTreasury);
	}

	[Fact]
	public void OnlyAPreferredLureAsStrongAsWillpowerTimesAFreshFactorLuresUntilTheSameTypeEndsIt()
	{
		Play.Load();
		// Per Play.Folk, willpower is 10 times the factor, so a factor of 2 gives 20. A gold lure
		// of 19.9 is then too weak.
		Townsfolk tf = Play.Place<Townsfolk>(Play.Folk(2, "gold"), -20, -20);
		Townsfolk far = Play.Place<Townsfolk>(Play.Folk(1, "gold"), 20, -20);
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(-20, 0, -26);
		Play.Run(0.1f);
		Lure gold = new Lure { lureType = "gold", lureStrength = 19.9f, lureRadius = 5 };
		Lure princess = new Lure { lureType = "princess", lureStrength = 1000, lureRadius = 5 };
		Assert.Empty(GameMaster.LureActor(gold, tf.transform.position, target, target));
		// Strength 1000 still fails, because this folk does not list princess among its likes.
		Assert.Empty(GameMaster.LureActor(princess, tf.transform.position, target, target));
		// A factor of 1 gives willpower 10, which the same 19.9 gold lure now beats.
		tf.willpowerRange = new Vector2(1, 1);
		Assert.Equal(new ILurable[] { tf }, GameMaster.LureActor(gold, tf.transform.position, target, target));

		Assert.True(Play.Until(() => tf.transform.position.z < -25.9f, 5));
		// A target reached with a different lure type does not end the gold lure, so the folk
		// stays at z ≈ -26.
		tf.ReachedWanderTarget("princess");
		Play.Run(3.8f);
		Assert.True(tf.transform.position.z < -25.9f);
		// The matching type ends the lure. The folk still lingers at least 0.7 seconds before
		// walking away.
		tf.ReachedWanderTarget("gold");
		Play.Run(0.7f);
		Assert.True(tf.transform.position.z < -25.9f);
		Assert.True(Play.Until(() => tf.transform.position.z > -25, 5));
	}

	[Fact]
	public void TheCastleLuresGenericFolkAndTheDragonHitsFirstThenEatsThem()
	{
		GameMaster gm = Play.Load();
		GameObject prefab = Play.Folk(1, "generic");
		prefab.GetComponent<Townsfolk>().initialGoldRange = new Vector2(7, 7);
		Townsfolk tf = Play.Place<Townsfolk>(prefab, 0, 0);
		Townsfolk passer = Play.Place<Townsfolk>(Play.Folk(1, "gold"), 5, 0);
		Play.Run(0.1f);
		Assert.True(Play.Until(() => tf.health < 30, 10));
		// Health 30 drops to 5, a first hit of 25.
		Assert.Equal(5, tf.health);
		Assert.Equal(1000, gm.dragonHealth);
		Assert.True(Play.Until(() => gm.dragonHealth < 1000, 1.1f));
		// 1000 − 995 shows the folk struck back for 5 within about a second of the hit.
		Assert.Equal(995, gm.dragonHealth);
		Assert.True(Play.Until(() => tf.health <= 0, 1.1f));
		// Gold is paid only between 1.4 and 1.6 seconds after death. The treasury is then 100 + 7
		// = 107.
		Play.Run(1.4f);
		Assert.Equal(0, gm.goldEarned);
		Play.Run(0.2f);
		Assert.Equal(7, gm.goldEarned);
		Assert.Equal(107, gm.goldTreasury);
		Assert.Equal(new[] { "Peasant" }, gm.folkKilled);
		Assert.Same(gm.eatpersons[0], gm.audio.clip);
		Assert.True(Play.Gone(tf));
		// The gold-liking passer is never lured, so it is not hurt.
		Assert.Equal(30, passer.health);
	}

	[Fact]
	public void TheDragonslayerPatrolsThenGoesForTheCastleAndStrikesFirst()
	{
		GameMaster gm = Play.Load();
		GameObject prefab = GameScene.Folk<Dragonslayer>("Slayer", "Dragonslayer", 100);
		// A fixed strike time of 3 seconds means the slayer is still patrolling at 2.8 seconds and
		// has turned to the castle by 3.3 seconds.
		prefab.GetComponent<Dragonslayer>().timeToStrikeRange = new Vector2(3, 3);
		prefab.GetComponent<Dragonslayer>().damage = 100;
		Dragonslayer slayer = Play.Place<Dragonslayer>(prefab, -15, -8);
		Play.Run(0.1f);
		Assert.Same(gm.dragonslayerPatrolStart, slayer.nextPathpoint);
		Play.Run(2.7f);
		Assert.NotSame(gm.castlePathPoint, slayer.nextPathpoint);
		Assert.True(Play.Until(() => slayer.nextPathpoint == gm.castlePathPoint, 0.5f));
		Assert.True(Play.Until(() => gm.dragonHealth < 1000, 20));
		// 1000 − 100 = 900, and the slayer's health is untouched, so it struck first.
		Assert.Equal(900, gm.dragonHealth);
		Assert.Equal(100, slayer.health);
	}

	[Fact]
	public void AHitGivesASecondOfIframesAndADeathOutsideTheCastleDespawnsWithoutGold()
	{
		GameMaster gm = Play.Load();
		Townsfolk tf = Play.Place<Townsfolk>(Play.Folk(1), -30, -20);
		Play.Run(0.5f);
		Assert.True(tf.TakeDamage(10));
		// A second hit within the same second is refused and changes nothing, so health is 30 − 10
		// = 20.
		Assert.False(tf.TakeDamage(10));
		Assert.Equal(20, tf.health);
		Play.Run(1);
		Assert.True(tf.TakeDamage(25));
		// Health is already 20 − 25 = -5, yet this hit still reports true.
		Assert.True(tf.TakeDamage(1));
		Vector3 at = tf.transform.position;
		// The dead folk stays frozen in place for 1.4 seconds and is removed by 1.6 seconds, with
		// no gold paid.
		Play.Run(1.4f);
		Assert.Equal(at, tf.transform.position);
		Assert.False(Play.Gone(tf));
		Play.Run(0.2f);
		Assert.True(Play.Gone(tf));
		Assert.Equal(0, gm.goldEarned);
	}

	[Fact]
	public void TheGameEndsWhenTimeIsUpOrTheDragonDies()
	{
		GameMaster gm = Play.Load();
		gm.gameTimeRemaining = 0.5f;
		string printed = Play.Printed(() => Play.Run(2));
		// The message appears once, even though two seconds pass after the timer reaches zero.
		Assert.Equal(1, Play.Count(printed, "time's up!"));
		float left = gm.gameTimeRemaining;
		Play.Run(0.5f);
		// Once the game has ended, the timer stops counting down.
		Assert.Equal(left, gm.gameTimeRemaining);

		gm = Play.Load();
		Play.Run(1.5f);
		gm.DragonTakeDamage(1000);
		printed = Play.Printed(() => Play.Run(0.5f));
		Assert.Equal(1, Play.Count(printed, "you LOSE. good DAY sir"));
		// Dying ends the game, so the later timeout never prints.
		Assert.DoesNotContain("time's up!", printed);
		left = gm.gameTimeRemaining;
		Play.Run(0.5f);
		Assert.Equal(left, gm.gameTimeRemaining);
	}

	[Fact]
	public void OnlyOneTownsfolkVoicePlaysAtATime()
	{
		GameMaster gm = Play.Load();
		Townsfolk first = Play.Place<Townsfolk>(Play.Folk(1), -30, -20);
		Townsfolk second = Play.Place<Townsfolk>(Play.Folk(1), -30, 20);
		// 4 * 44100 samples at 44100 Hz make a 4-second clip.
		second.sounds_Hurt = new[] { AudioClip.Create("long", 4 * 44100, 1, 44100, false) };
		Play.Run(0.1f);
		first.TakeDamage(1);
		Assert.Equal(0.25f, gm.audioVoiceDelay);
		// While the first voice's delay is running, the second hurt sound does not replace it.
		second.TakeDamage(1);
		Assert.Equal(0.25f, gm.audioVoiceDelay);
		Play.Run(1);
		second.TakeDamage(1);
		Assert.Equal(2, gm.audioVoiceDelay);
	}

	[Fact]
	public void AveragesAreTheMeanAndNaNWhenEmpty()
	{
		// (1 + 2 + 6) / 3 = 3. Dividing an empty sum by zero gives NaN.
		Assert.Equal(3, Utils.AverageFloat(new float[] { 1, 2, 6 }));
		Assert.True(float.IsNaN(Utils.AverageFloat(new float[0])));
		Assert.Equal(new Vector3(1, 2, 0), Utils.AverageVector3(new[] { Vector3.zero, new Vector3(2, 4, 0) }));
		Assert.True(float.IsNaN(Utils.AverageVector3(new Vector3[0]).x));
	}

	[Fact]
	public void TheDragonRoarsTakesDamageAndRecordsKills()
	{
		GameMaster gm = Play.Load();
		Play.Run(0.1f);
		Assert.Equal("rawr" + Environment.NewLine, Play.Printed(gm.DragonAttack));
		gm.DragonTakeDamage(25);
		// 1000 − 25 = 975. Below, the treasury becomes 100 + 12 = 112.
		Assert.Equal(975, gm.dragonHealth);
		gm.KilledTownsfolk("Knight", 12);
		Assert.Equal(new List<string> { "Knight" }, gm.folkKilled);
		Assert.Equal(12, gm.goldEarned);
		Assert.Equal(112, gm.goldTreasury);
		Assert.Same(gm.eatpersons[0], gm.audio.clip);
	}
}
