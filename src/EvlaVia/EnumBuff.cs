/*
 * Lists EnumBuff values; None is zero, so it is the default.
 */
namespace EvlaVia
{
	public enum EnumBuff
	{
		None,
		MianKong,
		BiShan,
		BiZhaojia,
		BiZhong,
		BiBao,
		Hunmi,
		Mangmu,
		Chidun,
		Wuli,
		Mishi
	}
}
