/*
 * Damages townsfolk entering its trigger, then waits out a cooldown before it can hit again.
 */
using UnityEngine;

public class DamageTrap : PlaceableTrap
{
	public float damage = 20f;
	public float cooldown = 5f;
	private float coolTimer;

	protected override void Update()
	{
		base.Update();
		if(coolTimer > 0)
		{
			coolTimer -= Time.deltaTime;
		}
	}

	protected override void OnTriggerEnter(Collider other)
	{
		if(coolTimer <= 0)
		{
			DealDamage(other.gameObject);
		}
	}

	protected virtual void DealDamage(GameObject target)
	{
		Townsfolk tf = target.GetComponent<Townsfolk>();
		if(tf != null)
		{
			tf.TakeDamage(damage);
			// The cooldown starts only when a townsfolk was hit, so other colliders don't use it
			// up.
			coolTimer = cooldown;
		}
	}
}
