/*
 * Defines a single value, 1; there is no zero member.
 */
namespace CYDARIA.Packet
{
	public enum TABLE_TYPE
	{
		TABLE_TYPE_TOURNAMENT = 1
	}
}
