/*
 * Runs the seven-day sign-in panel. Enabling it turns on one marker per day already signed. The
 * sign-in button checks locally for a repeat on the same day or a finished run before sending
 * request 1041. On success it stores the new counters and currencies, may add a hero to
 * YingxiongpList, then refreshes the markers and the shared data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EvlaVia
{
	public class OnQiriQiandao : MonoBehaviour
	{
		private SceneManagerFun SMF;

		public List<GameObject> QiandaoOKList;

		private void Awake()
		{
			SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
		}

		private void OnEnable()
		{
			ZInit();
		}

		private void ZInit()
		{
			// Marker i is shown when i is less than the days signed. Example: 3 days turns on
			// markers 0, 1 and 2.
			for (int i = 0; i < QiandaoOKList.Count; i++)
			{
				if (i < LinS.QiriQiandaoInt)
				{
					QiandaoOKList[i].SetActive(true);
				}
				else
				{
					QiandaoOKList[i].SetActive(false);
				}
			}
		}

		public void BtnClose()
		{
			AudioController.Play("Button2");
			base.gameObject.SetActive(false);
		}

		public void BtnQiandao()
		{
			AudioController.Play("Button2");
			// The same-day check comes first, so a player on day 7 who signed today sees the
			// already-signed message. A count of 0 skips the day comparison.
			if (LinS.QiriQiandaoInt != 0 && LinS.QiriQiandaoDay == LinS.DengluDay)
			{
				SMF.ShowTishi("今日已签到");
			}
			else if (LinS.QiriQiandaoInt >= 7)
			{
				SMF.ShowTishi("你已完成七日签到");
			}
			else
			{
				Net.Instance.Send(1041, OnQiriQiandaoCB);
			}
		}

		private void OnQiriQiandaoCB(ActionResult actionResult)
		{
			if (actionResult != null)
			{
				if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
				{
					SMF.LoadScene("Denglu");
				}
				else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
				{
					SMF.ShowTishi("数据出错，建议重启游戏");
				}
				else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
				{
					SMF.ShowTishi("资源不足");
				}
				else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
				{
					LinS.QiriQiandaoInt = actionResult.Get<int>("QiriInt");
					LinS.QiriQiandaoDay = actionResult.Get<int>("QiriDay");
					LinS.Tongqian = actionResult.Get<int>("Tongqian");
					LinS.Yinpiao = actionResult.Get<int>("Yinpiao");
					LinS.Lingjing = actionResult.Get<int>("Lingjing");
					string renZKey = actionResult.Get<string>("RenZKey");
					// "None" means no hero, and "Have" means the hero is already recorded. Any
					// other key builds the disciple and adds it with Count -1, the same marker the
					// new-day collection count treats as collected.
					if (renZKey != "None")
					{
						if (renZKey == "Have")
						{
							SMF.ShowTishi("英雄谱已经收录此弟子", EnumTishiType.Zhongyao);
						}
						else
						{
							RenD renD = RenFun.GO.SCPlayerDiziFromS(string.Empty, true, renZKey);
							LinS.YingxiongpList.Add(new TupleSP<RenD, int>(renD, -1));
							SMF.ShowTishi("英雄谱中加入" + renD.Name + "，可以在英雄谱中招募了", EnumTishiType.Zhongyao);
						}
					}
					// This success tip is shown whatever the hero outcome.
					SMF.ShowTishi("领取七日签到成功！", EnumTishiType.Putong);
					ZInit();
					SMF.RefreshData();
				}
			}
		}
	}
}
