/*
 * Order matters: SCFromRenS casts ints and GetZhujueZKey indexes arrays.
 */
namespace EvlaVia
{
	public enum EnumXishuType
	{
		Quanzhang,
		Jian,
		Bingqi,
		Andu,
		Zhitui,
		None
	}
}
