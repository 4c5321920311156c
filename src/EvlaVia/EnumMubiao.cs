/*
 * None comes last (5), so default(EnumMubiao) is Jichu, not None.
 */
namespace EvlaVia
{
	public enum EnumMubiao
	{
		Jichu,
		Dizi,
		Biwu,
		Jianghu,
		Shoucang,
		None
	}
}
