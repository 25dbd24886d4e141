/*
 * Integer range read from {"min", "max"}, for random amounts.
 */
namespace Models.Base
{
	public class Range
	{
		public int Min { get; set; }
		public int Max { get; set; }
	}
}
