/*
 * Lists EnumJianzhu values; None is last (13), so the default is Zhengdian.
 */
namespace EvlaVia
{
	public enum EnumJianzhu
	{
		Zhengdian,
		Cangjing,
		Yanwu,
		Lilian,
		Neixiu,
		Henglian,
		Meihua,
		Zhuzao,
		Zhizao,
		Kuangchang,
		Shoulie,
		Jiuguan,
		Cangku,
		None
	}
}
