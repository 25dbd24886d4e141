/*
 * Contract for objects whose action can be started and then stopped.
 */
using UnityEngine;

namespace Models.Interactive
{
	public interface IStartable
	{
		void StartAction();

		void StopAction();
	}
}
