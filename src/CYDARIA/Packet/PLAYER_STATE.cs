/*
 * Several names share a value: 3 for HAND, PLAY and STATE_ACTIVE, and 6 for SHOWDOWN and
 * STATE_WIN.
 */
namespace CYDARIA.Packet
{
	public enum PLAYER_STATE
	{
		EMPTY = 0,
		STANDUP = 1,
		OUT_SEAT = 2,
		HAND = 3,
		PLAY = 3,
		STATE_ACTIVE = 3,
		FOLD = 4,
		ALLIN = 5,
		SHOWDOWN = 6,
		STATE_WIN = 6
	}
}
