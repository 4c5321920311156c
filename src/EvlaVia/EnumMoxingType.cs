namespace EvlaVia
{
	/// <summary>
	/// 主角模型类型，1054 的 MXI 即此值：男五系在前，女五系在后。
	/// </summary>
	public enum EnumMoxingType
	{
		ZNanquan,
		ZNanjian,
		ZNandao,
		ZNanqiang,
		ZNanzhi,
		ZVquan,
		ZVjian,
		ZVgun,
		ZVqiang,
		ZVzhi
	}
}
