/*
 * Spike trap that deals the base damage, then plays its animation and sound only for Townsfolk
 * targets.
 */
using UnityEngine;

public class SpikeTrap : DamageTrap {
	protected override void DealDamage (GameObject target) {
		print ("bump trap");
		base.DealDamage (target);
		Townsfolk tf = target.GetComponent<Townsfolk>();
		if (tf != null) {
			anim.SetTrigger("Activate");
			audio.clip = triggerSound;
			audio.Play ();
		}
	}
}
