/*
 * Twelve values numbered 0 to 11, with no None member.
 */
namespace EvlaVia
{
	public enum EnumMeiriT
	{
		Yanwu,
		Caikuang,
		Shoulie,
		Dagong,
		Lilian,
		Songli,
		Task,
		Boss,
		Jianghulu,
		Chongxue,
		Lunjian,
		Qianghua
	}
}
