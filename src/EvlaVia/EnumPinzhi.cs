/*
 * Parsed by name; None 0 to Red 7 raises SkillLimit.
 */
namespace EvlaVia
{
	public enum EnumPinzhi
	{
		None,
		White,
		Green,
		Cyan,
		Yellow,
		Purple,
		Orange,
		Red
	}
}
