/*
 * Ten values: the five Nan ones are 0 to 4.
 */
namespace EvlaVia
{
	public enum EnumJiesuanRen
	{
		NanPutong,
		NanFuwu,
		NanGuan,
		NanQian,
		NanXiulian,
		NvFuwu,
		NvGuan,
		NvPutong,
		NvQian,
		NvXiulian
	}
}
