/*
 * Fills a player profile panel from a PlayerInfoD. It sets the sect and leader names and builds a
 * rich-text description from levels, reincarnation count, karma, main skill type and ranking
 * score.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace EvlaVia
{
	public class OnPlayerInfo : MonoBehaviour
	{
		public Text TMPName;

		public Text TZJName;

		public Text TMiaoshu;
        
        public void ZInit(PlayerInfoD CoD)
		{
			TMPName.text = CoD.MenpaiName;
			TZJName.text = CoD.ZhujueName;
			int menpaiLevel = ZFun.GO.GetMenpaiLevel(CoD.MenpaiEXP);
			// Leader level is the square root of EXP / 50, truncated and clamped to the range 1 to
			// 100. Example: 5000 EXP gives the square root of 100, which is 10.
			int zhujueLevel = (int)Math.Pow(CoD.ZhujueEXP / 50f, 0.5);
			if (zhujueLevel < 1)
			{
				zhujueLevel = 1;
			}
			if (zhujueLevel > 100)
			{
				zhujueLevel = 100;
			}
			// A negative score is shown as 0.
			int dwFen = CoD.DWFen;
			if (dwFen < 0)
			{
				dwFen = 0;
			}
			// The two branches differ only in the colour of the karma description: one for zero or
			// positive karma, another for negative.
			if (CoD.MenpaiShane >= 0)
			{
				TMiaoshu.text = "<color=#EAA511FF>" + CoD.MenpaiName + "</color>已经历<color=#F28A07FF>" + ZFun.GO.NumberToChinese(CoD.Zhuanshi) + "</color>次转世。声望达到<color=#F0E112FF>" + ZFun.GO.NumberToChinese(menpaiLevel) + "</color>级。门派中人行事<color=#F3D00EFF>" + ZFun.GO.GetShaneMS(CoD.MenpaiShane) + "</color>。\n掌门<color=#F5EFDFFF>" + CoD.ZhujueName + "</color>功夫已达<color=#0FF0D4FF>" + ZFun.GO.GetLevelMS(zhujueLevel) + "</color>的境界，尤其擅长<color=#90F010FF>" + ZFun.GO.GetXishuTypeName((EnumXishuType)CoD.MainXishu) + "</color>功夫，率领门下弟子，在论剑比武中达到<color=#ED11F0FF>" + dwFen + "</color>分。";
			}
			else
			{
				TMiaoshu.text = "<color=#EAA511FF>" + CoD.MenpaiName + "</color>已经历<color=#F28A07FF>" + ZFun.GO.NumberToChinese(CoD.Zhuanshi) + "</color>次转世。声望达到<color=#F0E112FF>" + ZFun.GO.NumberToChinese(menpaiLevel) + "</color>级。门派中人行事<color=#F70909FF>" + ZFun.GO.GetShaneMS(CoD.MenpaiShane) + "</color>。\n掌门<color=#F5EFDFFF>" + CoD.ZhujueName + "</color>功夫已达<color=#0FF0D4FF>" + ZFun.GO.GetLevelMS(zhujueLevel) + "</color>的境界，尤其擅长<color=#90F010FF>" + ZFun.GO.GetXishuTypeName((EnumXishuType)CoD.MainXishu) + "</color>功夫，率领门下弟子，在论剑比武中达到<color=#ED11F0FF>" + dwFen + "</color>分。";
			}
		}

		public void BtnClosePD()
		{
			AudioController.Play("Button2");
			base.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Holds the profile data passed to ZInit. Every number defaults to -1 and every name to an
	/// empty string until it is set.
	/// </summary>
	public class PlayerInfoD
	{
		public string MenpaiName = string.Empty;

		public string ZhujueName = string.Empty;

		public int MenpaiEXP = -1;

		public int Zhuanshi = -1;

		public int MenpaiShane = -1;

		public int MainXishu = -1;

		public int ZiZhi = -1;

		public int ZhujueEXP = -1;

		public int DWFen = -1;

		public int Pinzhi = -1;
	}
}
