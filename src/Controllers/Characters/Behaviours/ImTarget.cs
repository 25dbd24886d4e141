/*
 * Empty component, with no fields or behaviour, usable as a marker.
 */
using UnityEngine;

namespace Controllers.Characters.Behaviours
{
	public class ImTarget : MonoBehaviour
	{
	
	}
}
