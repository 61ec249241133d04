/*
 * Codes for the site an account signs in through, with zero meaning none.
 */
namespace CYDARIA.Packet
{
	public enum SITE_CODE
	{
		SITE_CODE_NONE = 0,
		SITE_CODE_GUEST = 1,
		SITE_CODE_FB = 2
	}
}
