/*
 * Card suit numbers from 1 to 4, with 0 for no suit.
 */
namespace CYDARIA.Packet
{
	public enum CARD_SYMBOL
	{
		NONE = 0,
		SPADE = 1,
		HEART = 2,
		DIAMOND = 3,
		CLUB = 4
	}
}
