/*
 * Contract for objects that react to a click, with a mode defaulting to zero.
 */
using UnityEngine;

public interface IClickableObject
{
	bool ClickedOn (int mode = 0);
}
