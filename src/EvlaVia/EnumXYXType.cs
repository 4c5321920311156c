/*
 * Three values, Touxue, Yanwu and None, numbered 0 to 2.
 */
namespace EvlaVia
{
	public enum EnumXYXType
	{
		Touxue,
		Yanwu,
		None
	}
}
