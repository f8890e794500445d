/*
 * A townsfolk that starts on its own patrol route and, after a random wait drawn from
 * timeToStrikeRange (30 to 90 seconds by default), heads for the castle. Inside, its castle loop
 * strikes the dragon first and takes the dragon's hit second, the reverse of the base order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dragonslayer : Townsfolk
{
	private float timeToStrike;

	public Vector2 timeToStrikeRange = new Vector2(30, 90);

	public override void init()
	{
		base.init();
		nextPathpoint = GameMaster.instance.dragonslayerPatrolStart;
		timeToStrike = UnityEngine.Random.Range(timeToStrikeRange.x, timeToStrikeRange.y);
	}

	protected override void Update()
	{
		base.Update();
		if(timeToStrike > 0)
		{
			timeToStrike -= Time.deltaTime;
		}
		else
		{
			// Reassigned every frame once the wait is over, so any Pathpoint redirect is
			// overridden on the next Update.
			nextPathpoint = GameMaster.instance.castlePathPoint;
		}
	}

	protected override IEnumerator CastleStuff()
	{
		while (health > 0)
		{
			if(health > 0)
			{
				yield return new WaitForSeconds(1);
				GameMaster.instance.DragonTakeDamage(damage);
				if(GameMaster.instance.dragonHealth <= 0)
				{
					// Stops the loop without removing this character once the dragon is dead.
					yield break;
				}
				audio.clip = sounds_Attack[UnityEngine.Random.Range(0, sounds_Attack.Length)];
				anim.SetTrigger("Attack");
				PlayAudio();
			}
			yield return new WaitForSeconds(1);
			TakeDamage(GameMaster.instance.dragonDamage);
			audio.clip = sounds_Hurt[UnityEngine.Random.Range(0, sounds_Hurt.Length)];
			PlayAudio();

		}
		RemoveTownsfolk("dragondeath");
		yield break;
	}
}
