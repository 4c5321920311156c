/*
 * Seven values numbered 0 to 6, with None first.
 */
namespace EvlaVia
{
	public enum EnumSFanhui
	{
		None,
		Chenggong1,
		Shibai1,
		Tingfu,
		Kehuduan,
		DataCuowu,
		ZiyuanBugou
	}
}
