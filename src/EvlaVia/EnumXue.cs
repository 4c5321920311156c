/*
 * RenFun keys XueDic with the first eight, 0 to 7.
 */
namespace EvlaVia
{
	public enum EnumXue
	{
		Dumai,
		Renmai,
		Chongmai,
		Daimai,
		Yangwei,
		Yinwei,
		yangqiao,
		Yinqiao,
		None
	}
}
