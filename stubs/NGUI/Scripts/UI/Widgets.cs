// Stand-in for NGUI (UILabel, UISprite, UITexture): widgets keeping their text, sprite name and fill amount.
using NGUI.Scripts.Internal;

namespace NGUI.Scripts.UI
{
	public class UILabel : UIWidget
	{
		public string text = "";
	}

	public class UISprite : UIWidget
	{
		public string spriteName;
		public float fillAmount = 1f;
	}

	public class UITexture : UIWidget
	{
	}
}
