/*
 * Thirteen values numbered 0 to 12, with None last.
 */
namespace EvlaVia
{
	public enum EnumJHRenGN
	{
		Hanhua,
		Duihua,
		Qingjiao,
		Touxue,
		Songli,
		TiaozhanDD,
		Lueduo,
		Tiguan,
		Task,
		YaoBaowu,
		Jisha,
		Zhuxian,
		None
	}
}
