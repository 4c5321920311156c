/*
 * Two values, Zhaomu as 0 and None as 1.
 */
namespace EvlaVia
{
	public enum EnumYanshiType
	{
		Zhaomu,
		None
	}
}
