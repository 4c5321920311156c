/*
 * Lists EnumNPCMenpai values; None is last (21), so an unset field reads Shaolin.
 */
namespace EvlaVia
{
	public enum EnumNPCMenpai
	{
		Shaolin,
		Wudang,
		Emei,
		Huashan,
		Quanzhen,
		Gaibang,
		Xueshan,
		Mizong,
		Xuezhang,
		Yinyang,
		Songshan,
		Kunlun,
		Guangming,
		Dagong,
		Youjian,
		Longmen,
		Qingcheng,
		Duanjia,
		Taohua,
		Baituo,
		Xiangyang,
		None
	}
}
