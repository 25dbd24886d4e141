/*
 * Spline options for orientation, endpoint handling and wrapping, plus a callback type for the end
 * of the path.
 */
#region using directives

using UnityEngine;



#endregion

namespace GameAssets.Utility.SplineController
{
	public enum eOrientationMode
	{
		NODE,
		TANGENT
	}

	public enum eEndPointsMode
	{
		AUTO,
		AUTOCLOSED,
		EXPLICIT
	}

	public enum eWrapMode
	{
		ONCE,
		LOOP
	}

	public delegate void OnEndCallback();
}
