using UnityEngine;
namespace EvlaVia
{
	public enum EnumXishuType
	{
		/// <summary>
		/// None is last, so a default EnumXishuType is Quanzhang.
		/// </summary>
		Quanzhang,
		Jian,
		Bingqi,
		Andu,
		Zhitui,
		None
	}
	public enum EnumXue
	{
		Dumai,
		Renmai,
		Chongmai,
		Daimai,
		Yangwei,
		Yinwei,
		yangqiao,
		Yinqiao,
		None
	}
	public enum EnumYanshiType
	{
		Zhaomu,
		None
	}
	public enum EnumZhiwu
	{
		Zhangmen,
		Fuzhangmen,
		Zuohufa,
		Youhufa,
		Chuangong,
		Zhifa,
		None
	}
}
