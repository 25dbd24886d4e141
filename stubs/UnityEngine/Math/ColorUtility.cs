// Stand-in for Unity's ColorUtility (UnityEngine): parses "#RRGGBB" and "#RRGGBBAA" colours.
using System.Globalization;

namespace UnityEngine
{
	public static class ColorUtility
	{
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = new Color(0f, 0f, 0f, 1f);
			uint rgba;
			// Only #RRGGBB and #RRGGBBAA parse here, while Unity also accepts #RGB, #RGBA and
			// colour names.
			if (htmlString == null || htmlString.Length != 7 && htmlString.Length != 9 || htmlString[0] != '#'
				|| !uint.TryParse(htmlString.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out rgba))
				return false;
			if (htmlString.Length == 7)
				rgba = rgba << 8 | 0xFF;
			color = new Color((rgba >> 24) / 255f, (rgba >> 16 & 0xFF) / 255f, (rgba >> 8 & 0xFF) / 255f, (rgba & 0xFF) / 255f);
			return true;
		}
	}
}
