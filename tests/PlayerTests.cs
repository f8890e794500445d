/*
 * Tests the player's buying, gold gathering, clicking and waving through the host's text commands,
 * on a freshly loaded game scene. Mouse commands give screen pixels, and the class summary maps
 * them to world positions. The tests check PlayerInput's placing state, the treasury, the sounds
 * played, and the items they place. Probe is a minimal trap that also acts as a waver and records
 * what it receives, so clicks and waves can be counted without any game effect.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The player's jobs, through the example host's buttons and mouse on the game scene. Screen pixel
/// (400 + 10x, 300 + 10z) is world (x, z).
/// </summary>
public class PlayerTests
{
	/// <summary>
	/// Records what it receives instead of acting, so tests can read its activated and waved fields
	/// directly.
	/// </summary>
	public class Probe : PlaceableTrap, IWaver
	{
		public int activated;
		public Vector3 waved;

		public void WaveEffect(Vector3 atPosition)
		{
			waved = atPosition;
		}

		protected override void Activate()
		{
			activated++;
		}
	}

	[Fact]
	public void ABoughtItemIsPlacedOnlyOnTheFloorAndARightReleaseRefundsIt()
	{
		GameMaster gm = Play.Load();
		// Pixel (230, 300) is world (-17, 0), on the floor. Buying item 0 costs 30, so the
		// treasury goes from 100 to 70.
		Play.Do("mouse 230 300", "BuyItem 0");
		PlayerInput input = PlayerInput.instance;
		AudioSource sound = input.ui.GetComponent<AudioSource>();
		Assert.Equal(70, gm.goldTreasury);
		Assert.Same(input.ui.items[0], input.placingItem);
		Assert.Empty(Play.All<SpikeTrap>());
		Assert.True(input.buyPlacementThingy.activeSelf);
		SpriteRenderer marker = input.buyPlacementThingy.GetComponent<SpriteRenderer>();
		Assert.Same(input.buyPlacementSprites[0], marker.sprite);
		// Pixel 150 is world x = -25, off the floor. The marker switches to its second sprite and
		// a click places nothing.
		Play.Do("mouse 150 300", "down 0", "up 0");
		Assert.Same(input.buyPlacementSprites[1], marker.sprite);
		Assert.Empty(Play.All<SpikeTrap>());
		// A second purchase while already placing plays the error clip and takes no gold.
		Play.Do("BuyItem 1");
		Assert.Same(input.ui.error, sound.clip);
		Assert.Equal(70, gm.goldTreasury);

		Play.Do("mouse 230 300", "down 0", "up 0");
		SpikeTrap trap = Assert.Single(Play.All<SpikeTrap>());
		// The trap lands at the clicked point, lifted 0.1 above the floor.
		Assert.Equal("(-17.0, 0.1, 0.0)", trap.transform.position.ToString());
		Assert.Same(input.trapParent, trap.transform.parent);
		Assert.Same(input.buildThing, input.GetComponent<AudioSource>().clip);
		Assert.Null(input.placingItem);
		Assert.False(input.buyPlacementThingy.activeSelf);

		// A right release cancels the purchase and returns the 30, so the treasury stays at 70.
		Play.Do("BuyItem 0", "down 1", "up 1");
		Assert.Null(input.placingItem);
		Assert.Equal(70, gm.goldTreasury);
		gm.goldTreasury = 20;
		// 20 gold is less than the 30 this item costs, so the purchase fails.
		Play.Do("BuyItem 0");
		Assert.Same(input.ui.error, sound.clip);
		Assert.Null(input.placingItem);
		Assert.Equal(20, gm.goldTreasury);
	}

	[Fact]
	public void GatheredGoldMakesABagOfThatStrengthOrIsRefundedWhole()
	{
		GameMaster gm = Play.Load();
		// Each GatherGold moves 10 from the treasury into the hand: 100 → 90 → 80, with 20 in
		// hand.
		Play.Do("mouse 350 350", "GatherGold", "GatherGold");
		PlayerInput input = PlayerInput.instance;
		Assert.Equal(20, input.goldInHand);
		Assert.Equal(80, gm.goldTreasury);
		Assert.Same(input.ui.items[2], input.placingItem);
		// Buying while holding gold is refused.
		Play.Do("mouse 150 300", "BuyItem 0");
		Assert.Equal(80, gm.goldTreasury);
		Assert.Same(input.ui.error, input.ui.GetComponent<AudioSource>().clip);
		// The right release refunds the whole 20.
		Play.Do("down 1", "up 1");
		Assert.Equal(100, gm.goldTreasury);
		Assert.Equal(0, input.goldInHand);

		Play.Do("mouse 350 350", "GatherGold", "GatherGold", "down 0", "up 0", "wait 0.1");
		GoldBag bag = Assert.Single(Play.All<GoldBag>());
		// The bag's lure strength equals the gold that was in hand.
		Assert.Equal(20, bag.trapLure.lureStrength);
		Assert.Equal(80, gm.goldTreasury);
		Assert.Equal(0, input.goldInHand);
	}

	[Fact]
	public void TheUIShowsTheGoldAndTheCursorFollowsTheMouseHiddenWithoutAWaver()
	{
		GameMaster gm = Play.Load();
		Play.Run(0.1f);
		gm.goldTreasury = 42;
		gm.goldEarned = 7;
		Play.Do("mouse 600 400", "wait 1");
		UI ui = PlayerInput.instance.ui;
		Assert.Equal("$42", ui.treasury.text);
		Assert.Equal("Plunder: $7", ui.plunder.text);
		Assert.Equal(600, ui.cursor.transform.position.x, 0);
		Assert.Equal(400, ui.cursor.transform.position.y, 0);
		// With no active waver, the cursor follows the mouse but stays hidden.
		Assert.False(ui.cursor.enabled);
	}

	[Fact]
	public void ASpikeTrapHurtsTheFirstTownsfolkThenCoolsDown()
	{
		Play.Load();
		SpikeTrap trap = Play.Place<SpikeTrap>(Play.All<UI>()[0].items[0], -20, 0);
		Townsfolk first = Play.Place<Townsfolk>(Play.Folk(1), -16, 0);
		Townsfolk second = Play.Place<Townsfolk>(Play.Folk(1), -14, 0);
		// Both folk walk toward -x past the trap at -20. The first one hurt starts the cooldown,
		// so the second passes unharmed.
		string printed = Play.Printed(() => Play.Until(() => second.transform.position.x < -22, 10));
		Assert.Equal(30 - trap.damage, first.health);
		Assert.Equal(30, second.health);
		Assert.Contains("bump trap", printed);
	}

	[Fact]
	public void AGoldBagLuresGoldFolkPaysTheFirstToTouchItAndReleasesTheRest()
	{
		Play.Load();
		GoldBag bag = Play.Place<GoldBag>(Play.All<UI>()[0].items[2], -20, -25);
		bag.trapLure.lureStrength = 20;
		GameObject greedy = Play.Folk(1, "gold");
		greedy.GetComponent<Townsfolk>().initialGoldRange = new Vector2(0, 0);
		// Both greedy folk come from one prefab, so they share willpower 10, and the bag's
		// strength of 20 lures both.
		Townsfolk first = Play.Place<Townsfolk>(greedy, -20, -15);
		Townsfolk second = Play.Place<Townsfolk>(greedy, -23, -15);
		Townsfolk shy = Play.Place<Townsfolk>(Play.Folk(1, "princess"), -17, -15);
		Assert.True(Play.Until(() => Play.Gone(bag), 6));
		Assert.Equal(10, first.goldCarried);
		Assert.Equal(0, second.goldCarried);
		Assert.True(shy.transform.position.z > -15);
		// Once the bag is gone, the second folk is released and walks back above z = -24.
		Assert.True(Play.Until(() => second.transform.position.z > -24, 6));
	}

	[Fact]
	public void ThreeQuickReversalsWithAClickedPrincessLurePrincessFolkToHer()
	{
		Play.Load();
		Princess princess = Play.Place<Princess>(Play.All<UI>()[0].items[1], 10, -10);
		Townsfolk fan = Play.Place<Townsfolk>(Play.Folk(1, "princess"), 10, -4);
		Townsfolk greedy = Play.Place<Townsfolk>(Play.Folk(1, "gold"), 8, -4);
		// The princess at world (10, -10) is at pixel (500, 200). Clicking her makes her the
		// active waver and shows the cursor.
		Play.Do("mouse 500 200", "down 0", "up 0");
		PlayerInput input = PlayerInput.instance;
		Assert.Same(princess, input.activeWaver);
		Assert.True(input.ui.cursor.enabled);

		// These reversals are spread over a 0.3-second pause and do not count as a wave.
		Play.Do("mouse 540 200", "mouse 500 200", "wait 0.3", "mouse 540 200");
		Assert.Empty(princess.luredActors);
		Assert.NotEqual(0, input.ui.cursor.transform.rotation.eulerAngles.z);
		// Four quick reversals between x = 10 and x = 14 wave once. They lure only the
		// princess-liking fan.
		string printed = Play.Printed(() => Play.Do("mouse 500 200", "mouse 540 200", "mouse 500 200", "mouse 540 200", "mouse 500 200", "wait 0.5"));
		Assert.Equal(1, Play.Count(printed, "waved!"));
		Assert.Equal(new ILurable[] { fan }, princess.luredActors);
		Assert.True(Play.Until(() => princess.luredActors.Count == 0, 3));
		Assert.True(fan.transform.position.z < -9);
		Assert.True(Play.Until(() => fan.transform.position.x < 8, 6));
		Assert.True(greedy.transform.position.z > -4);

		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(10, 0, -25);
		princess.lureTarget = target;
		// Calling WaveEffect directly lures the fan to the newly set target.
		princess.WaveEffect(fan.transform.position);
		Assert.True(Play.Until(() => fan.transform.position.z < -24, 8));
		// A right press drops the active waver.
		Play.Do("down 1");
		Assert.Null(input.activeWaver);

		// The wave lands on the average of its hit points but the first: past the screen's edge
		// rays hit nothing, and a wave dropped halfway leaves no points behind.
		Probe waver = Play.Place<Probe>(GameScene.Item<Probe>("Probe", new Vector3(2, 2, 2)), 0, -20);
		Play.Do("mouse 400 100", "down 0", "up 0", "wait 0.5");
		Play.Do("mouse 900 200", "mouse 860 200", "mouse 900 200", "mouse 860 200", "mouse 900 200", "mouse 760 200", "mouse 790 200");
		// Per the comment above, pixels 900 and 860 hit nothing. The hits are at 760 and 790,
		// world x 36 and 39; dropping the first leaves 39. Pixel y 200 gives z = -10.
		Assert.Equal("(39.0, 0.0, -10.0)", waver.waved.ToString());
		Play.Do("wait 0.5", "mouse 40 580", "mouse 80 580", "down 1", "up 1", "mouse 400 100", "down 0", "up 0");
		Play.Do("mouse 740 50", "mouse 700 50", "mouse 740 50", "mouse 700 50");
		// Pixel y 50 gives z = -25.
		Assert.Equal("(32.0, 0.0, -25.0)", waver.waved.ToString());
	}

	[Fact]
	public void AClickActivatesOnlyTheObjectPressedWithNothingInHand()
	{
		Play.Load();
		Probe probe = Play.Place<Probe>(GameScene.Item<Probe>("Probe", new Vector3(2, 2, 2)), 0, -10);
		// Pixel (400, 200) is world (0, -10), where the probe stands, so the probe activates once.
		Play.Do("mouse 400 200", "down 0", "up 0");
		Assert.Equal(1, probe.activated);
		// The following presses should not activate it again: pressing and releasing off it, a
		// right click, a click while placing an item or holding gold, and pressing elsewhere then
		// releasing on it.
		Play.Do("down 0", "mouse 400 100", "up 0", "mouse 400 200", "down 1", "up 1");
		Play.Do("BuyItem 0", "down 0", "up 0", "down 1", "up 1");
		Play.Do("GatherGold", "down 0", "up 0", "down 1", "up 1");
		Play.Do("mouse 400 420", "down 0", "mouse 400 200", "up 0");
		Assert.Equal(1, probe.activated);
	}
}
