/*
 * Contract for objects a player can grab and later place, each call reporting success as a bool.
 */
using UnityEngine;

namespace Models.Interactive
{
	public interface IMoveable
	{
		bool Grab(PlayerViewController player);

		bool Place();
	}
}
