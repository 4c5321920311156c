/*
 * Fourteen values numbered 0 to 13, with None last.
 */
namespace EvlaVia
{
	public enum EnumFTXType
	{
		Andu,
		Bingqi,
		Jian,
		Zhitui,
		Quanzhang,
		BUFF,
		DEBUFF,
		HuifuHP,
		HuifuMana,
		Death,
		Zhaojia,
		Shanbi,
		Huti,
		None
	}
}
