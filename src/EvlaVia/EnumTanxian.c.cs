using UnityEngine;
namespace EvlaVia
{
	public enum EnumSFanhui
	{
		None,
		Chenggong1,
		Shibai1,
		Tingfu,
		Kehuduan,
		DataCuowu,
		ZiyuanBugou
	}
	public enum EnumSkillType
	{
		/// <summary>
		/// Jian is 4 here but 1 in EnumItemType, so casts between them do not keep names.
		/// </summary>
		None,
		Neigong,
		Qinggong,
		Teji,
		Jian,
		Bingqi,
		Andu,
		Quanzhang,
		Zhitui
	}
	public enum EnumTYColor
	{
		/// <summary>
		/// Gray (5) and Grey (7) are distinct values, so data holding one never equals the other.
		/// </summary>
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
	public enum EnumTishiType
	{
		None,
		Putong,
		Zhongyao,
		Xitong
	}
	public enum EnumXYXType
	{
		Touxue,
		Yanwu,
		None
	}
}
