/*
 * A trap that lures gold-loving actors within 17 units once a second and keeps a list of them
 * without duplicates. When a townsfolk touches it, that character gets the gold, every lured actor
 * is released from wandering, and the bag destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldBag : PlaceableTrap
{
	public int goldAmount;
	private bool used;
	private float lurePulse;
	private float lureCooldown = 1;

	public override void init()
	{
		base.init();
		trapLure.lureType = "gold";
		trapLure.modifier = string.Empty;
		trapLure.lureRadius = 17f;
		// A strength already set, such as the gold in hand written by PlayerInput before Start
		// runs, is kept; otherwise goldAmount is used.
		if(trapLure.lureStrength == 0)
		{
			trapLure.lureStrength = goldAmount;
		}
		print("gold bag has " + trapLure.lureStrength + " gold");

		transform.rotation = Quaternion.Euler(-90, 0, 0);
		transform.position += Vector3.up;
	}

	protected override void Update()
	{
		base.Update();
		if(lurePulse >= 0)
		{
			lurePulse -= Time.deltaTime;
		}
		else
		{
			lurePulse = lureCooldown;

			List<ILurable> newluredActors = GameMaster.LureActor(trapLure, transform.position, gameObject, gameObject);
			foreach(ILurable luredActor in newluredActors)
			{
				if(luredActor != null && !luredActors.Contains(luredActor))
				{
					luredActors.Add(luredActor);
				}
			}
		}
	}

	protected override void OnTriggerEnter(Collider other)
	{
		Townsfolk tf = other.gameObject.GetComponent<Townsfolk>();
		if(tf != null && !used)
		{
			tf.AddGold(goldAmount);
			foreach (ILurable wander in luredActors)
			{
				if (wander != null)
				{
					// Releases only actors whose current wander reason is "gold".
					wander.ReachedWanderTarget(trapLure.lureType);
				}
			}
			luredActors.Clear();
			StartCoroutine(KillTrap());
			// The used flag blocks a second payout while the destroy waits for the end of the
			// frame.
			used = true;
		}
	}
}
