/*
 * Base class for player-placed traps. Start calls init, which fetches the Animator and AudioSource
 * and creates the lured-actor list that subclasses fill. A click with mode 0 calls Activate, and
 * KillTrap destroys the object at the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaceableTrap : MonoBehaviour, IClickableObject
{
	public Lure trapLure;
	public GameObject lureTarget;
	public List<ILurable> luredActors;

	protected Animator anim;

	protected AudioSource audio;
	public AudioClip triggerSound;

	void Start()
	{
		init();
	}

	public virtual void init()
	{
		anim = GetComponent<Animator>();

		audio = GetComponent<AudioSource>();

		luredActors = new List<ILurable>();
	}

	protected virtual void Update()
	{
	}

	protected virtual void Activate()
	{
	}

	public virtual bool ClickedOn(int mode = 0)
	{
		switch(mode)
		{
			case 0:
				Activate();
				break;
			case 1:
				break;
		}
		// Returns true for every mode, including modes no case handles.
		return true;
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
	}

	protected virtual IEnumerator KillTrap()
	{
		yield return new WaitForEndOfFrame();
		RemoveTrap();
		yield break;
	}

	protected virtual void RemoveTrap()
	{
		Destroy(gameObject);
	}
}
