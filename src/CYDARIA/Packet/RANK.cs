/*
 * Ranks use face values 2 to 14 with ACE highest; NONE is 0, and 1 is unused.
 */
namespace CYDARIA.Packet
{
	public enum RANK
	{
		NONE = 0,
		TWO = 2,
		THREE = 3,
		FOUR = 4,
		FIVE = 5,
		SIX = 6,
		SEVEN = 7,
		EIGHT = 8,
		NINE = 9,
		TEN = 10,
		JACK = 11,
		QUEEN = 12,
		KING = 13,
		ACE = 14
	}
}
