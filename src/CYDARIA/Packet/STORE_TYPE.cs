/*
 * Kinds of store listing, normal or special offer; an unset value of 0 names neither.
 */
namespace CYDARIA.Packet
{
	public enum STORE_TYPE
	{
		STORE_TYPE_NORMAL = 1,
		STORE_TYPE_SPECIALOFFER = 3
	}
}
