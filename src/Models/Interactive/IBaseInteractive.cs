/*
 * Contract for usable world objects: a GameObject, a global id, a one-time flag, a Use call, a
 * using check and view toggles.
 */
using UnityEngine;

namespace Models.Interactive
{
	public interface IBaseInteractive
	{
		GameObject MainGameObject { get; set; }

		int GlobalId { get; set; }

		bool OneTimeUse { get; set; }

		bool Use(PlayerViewController pvc = null);

		bool IsUsing();

		void EnableInteractiveView();

		void DisableInteractiveView();
	}
}
