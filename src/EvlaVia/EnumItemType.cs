/*
 * Eleven values numbered 0 to 10, with None first.
 */
namespace EvlaVia
{
	public enum EnumItemType
	{
		None,
		Jian,
		Bingqi,
		Andu,
		Quanzhang,
		Zhitui,
		Armor,
		Book,
		Canye,
		Dizi,
		DiziSuipian
	}
}
