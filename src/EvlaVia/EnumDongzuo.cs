/*
 * Three values, Putong, Spell and None, numbered 0 to 2.
 */
namespace EvlaVia
{
	public enum EnumDongzuo
	{
		Putong,
		Spell,
		None
	}
}
