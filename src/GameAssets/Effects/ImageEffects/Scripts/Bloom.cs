/*
 * HDR mode and screen blending options for the bloom effect.
 */
namespace GameAssets.Effects.ImageEffects.Scripts
{
	public enum HDRBloomMode
	{
		Auto,
		On,
		Off
	}

	public enum BloomScreenBlendMode
	{
		Screen,
		Add,
	}
}
