namespace EvlaVia
{
	/// <summary>
	/// 服务器返回码 SFanhui：1 成功，3/4 需重新登录，5 数据出错，6 资源不足。
	/// </summary>
	public enum EnumSF
	{
		Success = 1,
		UnLogin = 3,
		repeatLogin = 4,
		PanDuanShiBai = 5,
		BuZu = 6
	}
}
