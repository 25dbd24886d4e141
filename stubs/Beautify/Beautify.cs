// Stand-in for Beautify (GameAssets.Effects.Beautify.Scripts.Beautify): the camera image-effect component, held as a field only.
using UnityEngine;

namespace GameAssets.Effects.Beautify.Scripts
{
	public class Beautify : MonoBehaviour
	{
	}
}
