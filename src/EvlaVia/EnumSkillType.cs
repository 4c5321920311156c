/*
 * WeiliSXOf maps Jian through Zhitui to Weili attributes, others to None.
 */
namespace EvlaVia
{
	public enum EnumSkillType
	{
		None,
		Neigong,
		Qinggong,
		Teji,
		Jian,
		Bingqi,
		Andu,
		Quanzhang,
		Zhitui
	}
}
