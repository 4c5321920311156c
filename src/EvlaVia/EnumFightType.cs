/*
 * Ten values numbered 0 to 9, with None last.
 */
namespace EvlaVia
{
	public enum EnumFightType
	{
		Yeguai,
		Qingjiao,
		Lueduo,
		Tiguan,
		ShiliTask,
		Jisha,
		ZhuxianTask,
		LunjianTZ,
		Jianghul,
		None
	}
}
