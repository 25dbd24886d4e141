/*
 * Play direction with the values -1, 0 and 1, so casting it to int gives a sign.
 */
namespace NGUI.Scripts.Internal
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}
}
