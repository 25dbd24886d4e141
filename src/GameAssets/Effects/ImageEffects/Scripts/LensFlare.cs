/*
 * Lens flare styles, and whether its settings use the basic or the complex mode.
 */
namespace GameAssets.Effects.ImageEffects.Scripts
{
	public enum LensflareStyle34
	{
		Ghosting,
		Anamorphic,
		Combined,
	}

	public enum TweakMode34
	{
		Basic,
		Complex,
	}
}
