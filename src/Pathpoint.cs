using UnityEngine;

public class Pathpoint : MonoBehaviour
{
	/// <summary>
	/// The point that actors will navigate to after this one.
	/// </summary>
	public Pathpoint nextPathpoint;

	public virtual void init()
	{
		
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
		Townsfolk tf = other.gameObject.GetComponent<Townsfolk>();
		if (tf != null)
		{
			// A point with no successor is a route end; folk keep it as their target.
			if (nextPathpoint != null)
			{
				// Only advances folk heading for this point. Passing through it otherwise changes
				// nothing.
				if (tf.nextPathpoint == this)
				{
					tf.SetPathPoint(nextPathpoint);
				}
			}
		}
	}

}
