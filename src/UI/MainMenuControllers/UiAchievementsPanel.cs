/*
 * Declares an empty class with no base type and no members.
 */
using UnityEngine;

namespace UI.MainMenuControllers
{
	public class UiAchievementsPanel
	{
	}
}
