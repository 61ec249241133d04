/*
 * Auto re-buy setting values; only ON, equal to 1, is named.
 */
namespace CYDARIA.Packet
{
	public enum AUTO_REBUY_TYPE
	{
		ON = 1
	}
}
