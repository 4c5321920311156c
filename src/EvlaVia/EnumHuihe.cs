/*
 * Two keys of LinS.HuiheDic, filled from HuiheZong and HuiheZhaomu.
 */
namespace EvlaVia
{
	public enum EnumHuihe
	{
		Zong,
		Zhaomu
	}
}
