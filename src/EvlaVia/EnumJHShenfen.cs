/*
 * Nine values numbered 0 to 8, with None last.
 */
namespace EvlaVia
{
	public enum EnumJHShenfen
	{
		Putong,
		MPZhangmen,
		MPDizi,
		SLZhangmen,
		SLDizi,
		Yeguai,
		YeBoss,
		ZhuxianRen,
		None
	}
}
