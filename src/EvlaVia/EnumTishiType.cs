/*
 * Four values; the 1006 error prompt uses Xitong.
 */
namespace EvlaVia
{
	public enum EnumTishiType
	{
		None,
		Putong,
		Zhongyao,
		Xitong
	}
}
