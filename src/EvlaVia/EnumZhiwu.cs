/*
 * Seven values numbered 0 to 6, with None last.
 */
namespace EvlaVia
{
	public enum EnumZhiwu
	{
		Zhangmen,
		Fuzhangmen,
		Zuohufa,
		Youhufa,
		Chuangong,
		Zhifa,
		None
	}
}
