/*
 * Every half second, applies a strong generic lure around itself through GameMaster.LureActor, and
 * passes any townsfolk entering its trigger to EnterCastle.
 */
using System.Collections.Generic;
using UnityEngine;

public class CastleEntrance : MonoBehaviour
{
	private Lure trapLure;
	private float lastLure;

	void Start()
	{
		trapLure.lureType = "generic";
		trapLure.lureStrength = 10000;
		trapLure.lureRadius = 15;
	}

	void Update()
	{
		if(lastLure > 0)
		{
			lastLure -= Time.deltaTime;
		}
		else
		{
			// The timer starts at 0, so the first pulse fires on the first frame.
			lastLure = 0.5f;

			List<ILurable> lured = GameMaster.LureActor(trapLure, transform.position, gameObject, gameObject);
			foreach(ILurable lure in lured)
			{
				if(lure != null)
				{
				}
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		Townsfolk tf = other.gameObject.GetComponent<Townsfolk>();
		if (tf != null)
		{
			tf.EnterCastle();
		}
	}

}
