/*
 * Lists EnumJuezhaoType values; None is zero and thus the default.
 */
namespace EvlaVia
{
	public enum EnumJuezhaoType
	{
		None,
		AddDamage,
		Duoci,
		HPBi,
		ManaBi,
		BUFF,
		DEBUFF,
		HuifuHP,
		HuifuMana
	}
}
