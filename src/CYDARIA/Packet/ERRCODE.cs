/*
 * Error codes; only ERR_NONE, equal to 0, is named.
 */
namespace CYDARIA.Packet
{
	public enum ERRCODE
	{
		ERR_NONE = 0
	}
}
