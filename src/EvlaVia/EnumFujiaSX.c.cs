using UnityEngine;
namespace EvlaVia
{
	public enum EnumDongzuo
	{
		/// <summary>
		/// None is last here, so a default EnumDongzuo is Putong, not None.
		/// </summary>
		Putong,
		Spell,
		None
	}
	public enum EnumEquipZL
	{
		None,
		Andu,
		Jia,
		Yi,
		Dao,
		Gun,
		Jian,
		Quanzhang,
		Zhua,
		Tui
	}
	public enum EnumFTXType
	{
		/// <summary>
		/// None is last, so a default EnumFTXType is Andu, and a default EnumFightType is Yeguai.
		/// </summary>
		Andu,
		Bingqi,
		Jian,
		Zhitui,
		Quanzhang,
		BUFF,
		DEBUFF,
		HuifuHP,
		HuifuMana,
		Death,
		Zhaojia,
		Shanbi,
		Huti,
		None
	}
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
	public enum EnumFujiaSX
	{
		None,
		MaxHP,
		MaxMana,
		Mingzhong,
		Zhaojia,
		Shanbi,
		Baoji,
		Yubao,
		Miaoshang,
		Sudu,
		Weili,
		WeiliJian,
		WeiliBingqi,
		WeiliQuanzhang,
		WeiliAndu,
		WeiliZhitui,
		HutiJilv,
		JialiJilv,
		Gongji,
		Fangyu,
		XSJian,
		XSBingqi,
		XSAndu,
		XSQuanzhang,
		XSZhitui,
		ZuizhongDamage,
		ZhujueJian,
		ZhujueBingqi,
		ZhujueAndu,
		ZhujueQuanzhang,
		ZhujueZhitui
	}
	public enum EnumHuihe
	{
		Zong,
		Zhaomu
	}
}
