/*
 * Despawns any townsfolk that walks into this trigger, with no kill reward.
 */
using UnityEngine;

public class ExitPoint : MonoBehaviour
{

    void Start()
    {
    }

	void init()
	{
		
	}

    void Update()
    {
        
    }

	void OnTriggerEnter(Collider other)
	{
		Townsfolk tf = other.gameObject.GetComponent<Townsfolk>();
		if(tf != null)
		{
			tf.RemoveTownsfolk("exit");
		}
	}
}
