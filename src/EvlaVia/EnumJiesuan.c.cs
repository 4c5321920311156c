using UnityEngine;
namespace EvlaVia
{
	/// <summary>
	/// Names shared with EnumEquipZL have different values. Jian is 1 here and 6 there, so a cast
	/// between the two does not map like to like.
	/// </summary>
	public enum EnumItemType
	{
		None,
		Jian,
		Bingqi,
		Andu,
		Quanzhang,
		Zhitui,
		Armor,
		Book,
		Canye,
		Dizi,
		DiziSuipian
	}
	public enum EnumJHRenGN
	{
		/// <summary>
		/// None is last, so a default EnumJHRenGN is Hanhua.
		/// </summary>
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
	public enum EnumJiesuanRen
	{
		NanPutong,
		NanFuwu,
		NanGuan,
		NanQian,
		NanXiulian,
		NvFuwu,
		NvGuan,
		NvPutong,
		NvQian,
		NvXiulian
	}
	public enum EnumMeiriT
	{
		Yanwu,
		Caikuang,
		Shoulie,
		Dagong,
		Lilian,
		Songli,
		Task,
		Boss,
		Jianghulu,
		Chongxue,
		Lunjian,
		Qianghua
	}
}
