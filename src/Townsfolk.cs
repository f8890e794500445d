/*
 * Drives one townsfolk. GameMaster calls SetPathPoint and init, then an AI tick every 0.75 s
 * steers the NavMeshAgent toward the next path point. GetLured weighs a lure's strength against
 * randomised willpower and can send the character wandering toward the lure's object until a
 * matching ReachedWanderTarget returns it to the road. A non-lethal hit gives a second of
 * invulnerability, and inside the castle a coroutine trades blows with the dragon. Removals for
 * death, dragon death, exit or a null reason all end in Despawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Townsfolk : MonoBehaviour, ILurable
{
	public string characterType;
	public string characterName;

	public Pathpoint nextPathpoint { get; protected set; }
	private NavMeshAgent nav;

	public List<string> lurePreferences;
	public int goldCarried;
	public Vector2 initialGoldRange;

	public float health;
	public float baseHealth;
	public float damage;
	public float willpower;
	public Vector2 willpowerRange;
	private float iframes;

	protected AI_STATE aiState;
	protected float aiTickRate = 0.75f;
	protected float aiTick;
	protected bool aiActive;

	private bool reachedWanderTarget;
	private string wanderReason;

	protected Animator anim;

	protected AudioSource audio;
	public AudioClip[] sounds_InLove;
	public AudioClip[] sounds_FoundGold;
	public AudioClip[] sounds_Hurt;
	public AudioClip[] sounds_Dead;
	public AudioClip[] sounds_Attack;

	public delegate void TownsfolkRemoved();
	public static event TownsfolkRemoved TownsfolkRemoved_Event;

	void Start()
	{
	}

	public virtual void init()
	{
		nav = GetComponent<NavMeshAgent>();
		health = baseHealth;
		goldCarried = (int)UnityEngine.Random.Range(initialGoldRange.x, initialGoldRange.y);
		aiActive = true;
		// Staggers the first tick by a random 0.25 to 0.75 s, spreading out the ticks of folk
		// initialised together.
		aiTick += UnityEngine.Random.Range(0.25f, 0.75f);
		anim = GetComponentInChildren<Animator>();
		audio = GetComponent<AudioSource>();

		if(characterType == "Knight")
		{
			anim.SetBool("Swagger", true);
		}
	}

	protected virtual void Update()
	{
		if (aiActive)
		{
			if(aiTick > 0)
			{
				aiTick -= Time.deltaTime;
			}
			else
			{
				aiTick = aiTickRate;
				AI_Tick();
			}
		}
		if(iframes > 0)
		{
			iframes -= Time.deltaTime;
		}
		anim.SetBool("Walking", nav.velocity.magnitude > 0);
	}

	/// <summary>
	/// The "script" of this townsfolk's AI behaviour. They operate on a tick, and are sometimes cancellable.
	/// </summary>
	protected virtual void AI_Tick()
	{
		switch(aiState)
		{
			case AI_STATE.ON_THE_ROAD:
				// Re-issued every tick, so a path point changed by a Pathpoint trigger is picked
				// up within 0.75 s.
				GoToLocation(nextPathpoint.transform.position);
				break;
			case AI_STATE.WANDERING:
				{
					// Leaves WANDERING only after ReachedWanderLag sets the flag; the next tick
					// then heads back to nextPathpoint.
					if (reachedWanderTarget)
					{
						reachedWanderTarget = false;
						aiState = AI_STATE.ON_THE_ROAD;
					}
				}
				break;
			case AI_STATE.IN_CASTLE:
				break;
			case AI_STATE.FIGHTING_DRAGON:
				break;
		}
	}

	protected virtual void GoToLocation(Vector3 location)
	{
		nav.ResetPath();
		nav.SetDestination(location);
		nav.Resume();
	}

	public void SetPathPoint(Pathpoint newPathpoint)
	{
		nextPathpoint = newPathpoint;
	}

	public virtual bool GetLured(Lure lure, GameObject luredTo)
	{
		bool getLured = false;

		// Example: willpower 50 with a range of (0.8, 1.2) needs a lure strength between 40 and 60
		// on this roll.
		float willpowerRangeFactor = UnityEngine.Random.Range(willpowerRange.x, willpowerRange.y);
		float effectiveWillpower = willpower * willpowerRangeFactor;

		for(int i = 0; i < lurePreferences.Count; i++)
		{
			// A type listed twice repeats the same test against the same roll, redoing the move
			// and the sound.
			if(lure.lureType == lurePreferences[i])
			{
				if(lure.lureStrength >= effectiveWillpower)
				{
					getLured = true;
					GoToLocation(luredTo.transform.position);
					aiState = AI_STATE.WANDERING;
					// A later lure of another type replaces this, so only that type's
					// ReachedWanderTarget can release the character.
					wanderReason = lure.lureType;

					switch(wanderReason)
					{
						case "princess":
							StartCoroutine(LureVoiceDelay());
							break;
						case "gold":
							audio.clip = sounds_FoundGold[UnityEngine.Random.Range(0, sounds_FoundGold.Length)];
							PlayAudio();
							break;
					}
				}
			}
		}

		return getLured;
	}

	IEnumerator LureVoiceDelay()
	{
		yield return new WaitForSeconds(0.8f);
		audio.clip = sounds_InLove[UnityEngine.Random.Range(0, sounds_InLove.Length)];
		PlayAudio();
		yield break;
	}

	public virtual void ReachedWanderTarget(string dueTo)
	{
		if(dueTo == wanderReason)
		{
			StartCoroutine(ReachedWanderLag());
		}
	}

	IEnumerator ReachedWanderLag()
	{
		// Range(int, int) with equal bounds returns 1, so the loop waits once, for 0.8 to 3 s.
		int wanderRepetitions = UnityEngine.Random.Range(1, 1);
		while (wanderRepetitions > 0)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.8f, 3));
			wanderRepetitions--;
		}
		reachedWanderTarget = true;
		yield break;
	}

	public virtual void AddGold(int amount)
	{
		goldCarried += amount;
		anim.SetTrigger("PickUpThing");
	}

	public virtual bool TakeDamage(float damage)
	{
		// Hits during iframes are rejected and return false; a landed hit returns true even if it
		// is lethal.
		if(iframes <= 0)
		{
			health -= damage;
			if(health > 0)
			{
				audio.clip = sounds_Hurt[UnityEngine.Random.Range(0, sounds_Hurt.Length)];
				PlayAudio();
				anim.SetTrigger("GetHit");
				iframes = 1;
			}
			// Inside the castle, death is left to CastleStuff, which removes with "dragondeath" so
			// the gold is credited.
			if (aiState != AI_STATE.IN_CASTLE)
			{
				DeathCheck();
			}
			return true;
		}
		return false;
	}

	protected virtual void DeathCheck()
	{
		if(health <= 0)
		{
			RemoveTownsfolk("death");
		}
	}

	/// <summary>
	/// Triggered by CastleEntrance on collision.
	/// </summary>
	public virtual void EnterCastle()
	{
		if(aiState != AI_STATE.IN_CASTLE)
		{
			// The IN_CASTLE check means repeated trigger entries start only one loop.
			StartCoroutine(CastleStuff());
			aiState = AI_STATE.IN_CASTLE;
		}
	}

	/// <summary>
	/// Waits, then damages the dragon. Repeatedly until death.
	/// </summary>
	protected virtual IEnumerator CastleStuff()
	{
		// The base order is wait, take the dragon's hit, then wait and strike if still alive; with
		// 100 health and dragonDamage 25, a townsfolk strikes three times and dies on the fourth
		// hit.
		while(health > 0)
		{
			yield return new WaitForSeconds(1);
			TakeDamage(GameMaster.instance.dragonDamage);
			if(health > 0)
			{
				yield return new WaitForSeconds(1);
				GameMaster.instance.DragonTakeDamage(damage);
				anim.SetTrigger("Attack");
				audio.clip = sounds_Attack[UnityEngine.Random.Range(0, sounds_Attack.Length)];
				PlayAudio();
				if (GameMaster.instance.dragonHealth <= 0)
				{
					yield break;
				}
			}
		}
		RemoveTownsfolk("dragondeath");
		yield break;
	}

	/// <summary>
	/// Removes this instance from the scene. Has many uses!
	/// </summary>
	public virtual void RemoveTownsfolk(string why)
	{
		// Unlisted reasons do nothing; only "dragondeath" credits GameMaster with the carried
		// gold, after the 1.5 s death.
		switch(why)
		{
			case "death":
				StartCoroutine(Death());
				break;
			case "exit":
				Despawn();
				break;
			case "dragondeath":
				StartCoroutine(DragonDeath());
				break;
			case null:
				Despawn();
				break;
		}
	}

	protected virtual IEnumerator Death()
	{
		audio.clip = sounds_Dead[UnityEngine.Random.Range(0, sounds_Dead.Length)];
		anim.SetTrigger("Die");
		PlayAudio();
		nav.Stop();
		// DEAD matches no AI_Tick case, so the AI idles while the death plays.
		aiState = AI_STATE.DEAD;
		yield return new WaitForSeconds(1.5f);
		Despawn();
		yield break;
	}

	protected virtual IEnumerator DragonDeath()
	{
		audio.clip = sounds_Dead[UnityEngine.Random.Range(0, sounds_Dead.Length)];
		anim.SetTrigger("Die");
		PlayAudio();
		nav.Stop();
		aiState = AI_STATE.DEAD;
		yield return new WaitForSeconds(1.5f);
		GameMaster.instance.KilledTownsfolk(characterType, goldCarried);
		Despawn();
		yield break;
	}

	protected virtual void Despawn()
	{
		if (TownsfolkRemoved_Event != null)
		{
			TownsfolkRemoved_Event();
		}
		Destroy(gameObject);
	}

	protected void PlayAudio()
	{
		// Only one voice plays at a time: a 2 s clip blocks other townsfolk voices for 1 s, and
		// calls made during the lock are dropped, not queued.
		if (GameMaster.instance.audioVoiceDelay <= 0)
		{
			audio.Play();
			if (audio.clip != null)
			{
				GameMaster.instance.audioVoiceDelay = audio.clip.length * 0.5f;
			}
		}
	}
}
