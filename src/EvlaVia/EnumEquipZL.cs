/*
 * Ten values numbered 0 to 9, with None first.
 */
namespace EvlaVia
{
	public enum EnumEquipZL
	{
		None,
		Andu,
		Jia,
		Yi,
		Dao,
		Gun,
		Jian,
		Quanzhang,
		Zhua,
		Tui
	}
}
