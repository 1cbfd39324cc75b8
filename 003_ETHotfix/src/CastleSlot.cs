/*
 * Castle slots 1–3, with None as the zero default.
 */
namespace ETHotfix
{
	public enum CastleSlot
	{
		None = 0,
		Tyre = 1,
		Deck = 2,
		Office = 3,
	}
}
