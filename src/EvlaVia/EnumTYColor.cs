/*
 * Nineteen values numbered 0 to 18, with White first.
 */
namespace EvlaVia
{
	public enum EnumTYColor
	{
		White,
		Red,
		Black,
		Blue,
		Cyan,
		Gray,
		Green,
		Grey,
		Magenta,
		Tianlan,
		Yellow,
		Purple,
		Orange,
		Lanlv,
		Zongse,
		Caolv,
		Dianqing,
		Banhei,
		Luehei
	}
}
