/*
 * Only 1 and 3 are defined; no member has the value 0 or 2.
 */
namespace CYDARIA.Packet
{
	public enum PRODUCT_TYPE
	{
		PRODUCT_TYPE_CHIP = 1,
		PRODUCT_TYPE_SPECIALOFFER = 3
	}
}
