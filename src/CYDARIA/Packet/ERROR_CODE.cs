/*
 * Error codes; only ERR_SUCCESS, equal to 0, is named.
 */
namespace CYDARIA.Packet
{
	public enum ERROR_CODE
	{
		ERR_SUCCESS = 0
	}
}
