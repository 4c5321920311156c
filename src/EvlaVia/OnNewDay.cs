/*
 * Runs the end-of-day summary. When enabled, it hides every panel, resets their fades and asks the
 * server (request 1051) to advance the day. On success the callback resets the per-day LinS flags,
 * stores the round, karma and goal data, and works out the yield percentage. If the current goal's
 * completion is at least 100, a typewriter intro leads to a new goal choice, which is confirmed
 * with request 1052. Otherwise the summary plays as a chain of fades: the goal panel, then Show6,
 * Show7 and Show8, each started from the previous tween's OnComplete.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
	public class OnNewDay : MonoBehaviour
	{
		private SceneManagerFun SMF;

		public GameObject YehuaOB;

		public GameObject FirstShowOB;

		public TypewriterEffect TypewriterEffect;

		public GameObject ShowParentOB;

		public GameObject Show1OB;

		public GameObject Show2OB;

		public GameObject Show3OB;

		public GameObject Show4OB;

		public GameObject Show5OB;

		public GameObject Show6OB;

		public GameObject Show7OB;

		public GameObject Show8OB;

		/// <summary>
		/// Rounds left today, shown in Show8. Worked as 30 minus the server's MeiriHuihe, so
		/// MeiriHuihe 12 gives 18.
		/// </summary>
		private int _todayHuihe;

		/// <summary>
		/// Change in sect karma since the last stored value. Its sign picks the message in Show7.
		/// </summary>
		private int _shaneCha;

		private int _PJLevel;

		/// <summary>
		/// Yield as a percentage, derived from _PJLevel in OnNextHuiheCB.
		/// </summary>
		private float _Shouyi;

		public GameObject MBChooseOB;

		public GameObject MBJutiOB;

		public List<GameObject> MBChooseList;

		/// <summary>
		/// Index of the goal being viewed. BtnChooseMB sends it to the server, and on success it is
		/// cast to EnumMubiao, so MBChooseList must be in the same order as that enum.
		/// </summary>
		private int _nowChoose;

		public Text MBTitle;

		public Text T1JianzhuL;

		public Text T1EXP;

		public Text T1Yanjiudian;

		public Text T1Tongqian;

		public Text T1Tiekuang;

		public Text T1Pige;

		public Text T2ZMEXP;

		public Text T2ZMPingjunL;

		public Text T2ZMZhanli;

		public Text T2DZPingjunL;

		public Text T2DZPingjunZhanli;

		public Text T2Zhanliall;

		public Text T3Fen;

		public Text T3Duanwei;

		public Text T3JianghuluI;

		public Image T3Icon;

		public Text T4Zheng;

		public Text T4Zhongli;

		public Text T4Xie;

		public Text T4Qiansan;

		public Text T5WXCount;

		public Text T5WXWancheng;

		public Text T5WXQiansan;

		public Text T5RWCount;

		public Text T5RWWancheng;

		public Text T5RWQiansan;

		public Text T6HuiheSheng;

		public Text T6Need;

		public Text T7Jiaohu;

		public Text T8Level;

		public Text T8Huihe;

		public GameObject JiuguanOB;

		private void Awake()
		{
			SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
		}

		/// <summary>
		/// Sets each CanvasGroup alpha back to 0, so the fade chain plays again every time this
		/// object is re-enabled.
		/// </summary>
		private void OnEnable()
		{
			YehuaOB.SetActive(false);
			MBChooseOB.SetActive(false);
			MBJutiOB.SetActive(false);
			FirstShowOB.SetActive(false);
			ShowParentOB.SetActive(false);
			Show1OB.GetComponent<CanvasGroup>().alpha = 0f;
			Show2OB.GetComponent<CanvasGroup>().alpha = 0f;
			Show3OB.GetComponent<CanvasGroup>().alpha = 0f;
			Show4OB.GetComponent<CanvasGroup>().alpha = 0f;
			Show5OB.GetComponent<CanvasGroup>().alpha = 0f;
			Show6OB.GetComponent<CanvasGroup>().alpha = 0f;
			Show7OB.GetComponent<CanvasGroup>().alpha = 0f;
			Show8OB.GetComponent<CanvasGroup>().alpha = 0f;
			Show1OB.SetActive(false);
			Show2OB.SetActive(false);
			Show3OB.SetActive(false);
			Show4OB.SetActive(false);
			Show5OB.SetActive(false);
			Show6OB.SetActive(false);
			Show7OB.SetActive(false);
			Show8OB.SetActive(false);
			StartCoroutine(IESuju());
		}

		private IEnumerator IESuju()
		{
			// Waits one frame before sending the day-advance request.
			yield return null;
			Net.Instance.Send(1051, OnNextHuiheCB);
		}

		/// <summary>
		/// A null result is ignored. Login errors go back to the login scene, the two failure codes
		/// show a tip, and a status matching none of these does nothing.
		/// </summary>
		private void OnNextHuiheCB(ActionResult actionResult)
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
					LinS.HaveXingdongL.Clear();
					LinS.IsInJianghu = false;
					LinS.IsInFight = false;
					LinS.IsInXYX = false;
					LinS.FBPilaoI = 0;
					LinS.HuiheJHCount = 0;
					LinS.HuiheDic[EnumHuihe.Zong] = actionResult.Get<int>("HuiheI");
					LinS.MeiriHuihe = actionResult.Get<int>("MeiriHuihe");
					// Example: MeiriHuihe 12 gives 18 rounds left today.
					_todayHuihe = 30 - LinS.MeiriHuihe;
					// The old karma must be read before LinS.MenpaiShane is overwritten two lines
					// down. Example: old 10, new 13 gives _shaneCha = 3.
					int menpaiShane = LinS.MenpaiShane;
					_shaneCha = actionResult.Get<int>("ShaneI") - menpaiShane;
					LinS.MenpaiShane = actionResult.Get<int>("ShaneI");
					LinS.JQMubiao = (EnumMubiao)actionResult.Get<int>("MubiaoI");
					LinS.JQWanchengdu = actionResult.Get<int>("Wanchengdu");
					_PJLevel = actionResult.Get<int>("PJLevel");
					// Example: PJLevel 20 gives 0.8 + 0.14 = 0.94, which is rounded to two
					// decimals and scaled to about 94.
					_Shouyi = 0.8f + _PJLevel * 0.007f;
					_Shouyi = (float)System.Math.Round(_Shouyi, 2) * 100f;
					SMF.RefreshData();
					// A completed goal (100 or more) leads to choosing a new one. Anything lower
					// shows the progress summary.
					if (LinS.JQWanchengdu >= 100)
					{
						ShowT();
					}
					else
					{
						ShowMB();
					}
				}
			}
		}

		/// <summary>
		/// Starts the dusk intro text with the in-world date, the sect name and the leader's name.
		/// The choice panel opens only when GetFirstShowOver is called.
		/// </summary>
		private void ShowT()
		{
			ShowParentOB.SetActive(false);
			YehuaOB.SetActive(true);
			FirstShowOB.SetActive(true);
			string text = "江湖" + ZFun.GO.GetJianghuTime() + "，傍晚，微风轻拂。\n忙碌了一天的【" + LinS.MenpaiName + "】弟子们，\n围着掌门" + RenFun.PlayerD.Name + "歇息下来，\n讨论门派近期的发展方针。";
			TypewriterEffect.ZInit(text);
		}

		public void GetFirstShowOver()
		{
			MBJutiOB.SetActive(false);
			MBChooseOB.SetActive(true);
		}

		/// <summary>
		/// Hides every goal detail page and shows only the one at CoI. CoI must be a valid index
		/// into MBChooseList.
		/// </summary>
		public void BtnChoose(int CoI)
		{
			AudioController.Play("Button2");
			_nowChoose = CoI;
			MBChooseOB.SetActive(false);
			MBJutiOB.SetActive(true);
			foreach (GameObject mBChoose in MBChooseList)
			{
				mBChoose.SetActive(false);
			}
			MBChooseList[CoI].SetActive(true);
		}

		public void BtnChooseMB()
		{
			ActionParam actionParam = new ActionParam();
			actionParam["MubiaoI"] = _nowChoose;
			Net.Instance.Send(1052, OnSetMubiaoCB, actionParam);
		}

		/// <summary>
		/// On success the chosen goal becomes current with completion reset to 0, and the progress
		/// summary for it is shown.
		/// </summary>
		private void OnSetMubiaoCB(ActionResult actionResult)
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
					LinS.JQMubiao = (EnumMubiao)_nowChoose;
					LinS.JQWanchengdu = 0;
					ShowMB();
				}
			}
		}

		public void BtnFanhuiChoose()
		{
			AudioController.Play("Button2");
			MBJutiOB.SetActive(false);
			MBChooseOB.SetActive(true);
		}

		/// <summary>
		/// Fills and fades in the panel for the current goal, and that fade's completion starts
		/// Show6. A goal value that matches no case shows no panel and starts no chain.
		/// </summary>
		private void ShowMB()
		{
			YehuaOB.SetActive(false);
			ShowParentOB.SetActive(true);
			int valueA = 0;
			int valueB = 0;
			int valueC = 0;
			switch (LinS.JQMubiao)
			{
			case EnumMubiao.Jichu:
			{
				MBTitle.text = "囤积物资，发展宗门";
				Show1OB.SetActive(true);
				// Averages building levels, leaving out Cangjing and Cangku. The divisor Count - 2
				// assumes both keys are in the dictionary. Example: five counted buildings summing
				// 23 gives 23 / 5 = 4, using integer division.
				foreach (EnumJianzhu key in LinS.JianzhuLevelDic.Keys)
				{
					if (key != EnumJianzhu.Cangjing && key != EnumJianzhu.Cangku)
					{
						valueA += LinS.JianzhuLevelDic[key];
					}
				}
				// Afterwards the result is clamped to the range 1 to 100.
				valueA /= LinS.JianzhuLevelDic.Count - 2;
				if (valueA < 1)
				{
					valueA = 1;
				}
				if (valueA > 100)
				{
					valueA = 100;
				}
				T1JianzhuL.text = valueA.ToString();
				T1EXP.text = LinS.MenpaiLevel.ToString();
				T1Yanjiudian.text = LinS.Yanjiudian.ToString();
				T1Tongqian.text = LinS.Tongqian.ToString();
				T1Tiekuang.text = LinS.Tiekuang.ToString();
				T1Pige.text = LinS.Pige.ToString();
				Show1OB.GetComponent<CanvasGroup>().DOFade(1f, 2f).OnComplete(delegate
				{
					Show6();
				});
				break;
			}
			case EnumMubiao.Dizi:
			{
				MBTitle.text = "弟子成长，增长战力";
				Show2OB.SetActive(true);
				T2ZMEXP.text = RenFun.PlayerD.Level.ToString();
				// The leader's average skill level is capped at 10 and is 0 when there are no
				// skills.
				foreach (SkillD skill in RenFun.PlayerD.SkillList)
				{
					valueA += skill.Level;
				}
				if (RenFun.PlayerD.SkillList.Count > 0)
				{
					valueA /= RenFun.PlayerD.SkillList.Count;
				}
				else
				{
					valueA = 0;
				}
				if (valueA > 10)
				{
					valueA = 10;
				}
				T2ZMPingjunL.text = valueA.ToString();
				T2ZMZhanli.text = RenFun.PlayerD.Zhanli.ToString();
				valueA = 0;
				// In one pass, valueA sums disciple levels, valueB sums their power for an
				// average, and valueC sums their power for a total that later includes the
				// leader's power.
				foreach (RenD diZi in LinS.DiziList)
				{
					valueA += diZi.Level;
					valueB += diZi.Zhanli;
					valueC += diZi.Zhanli;
				}
				if (LinS.DiziList.Count > 0)
				{
					valueA /= LinS.DiziList.Count;
				}
				else
				{
					valueA = 0;
				}
				if (valueA < 0)
				{
					valueA = 0;
				}
				if (valueA > 100)
				{
					valueA = 100;
				}
				T2DZPingjunL.text = valueA.ToString();
				if (LinS.DiziList.Count > 0)
				{
					valueB /= LinS.DiziList.Count;
				}
				else
				{
					valueB = 0;
				}
				T2DZPingjunZhanli.text = valueB.ToString();
				valueC += RenFun.PlayerD.Zhanli;
				T2Zhanliall.text = valueC.ToString();
				Show2OB.GetComponent<CanvasGroup>().DOFade(1f, 2f).OnComplete(delegate
				{
					Show6();
				});
				break;
			}
			case EnumMubiao.Biwu:
				MBTitle.text = "玩家比武，风云论剑";
				Show3OB.SetActive(true);
				T3Fen.text = LinS.DWFen.ToString();
				T3Duanwei.text = ZFun.GO.GetDuanweiFromFen(LinS.DWFen);
				T3Icon.overrideSprite = Resources.Load<Sprite>("NpcBanshen/" + ZFun.GO.GetDuanweiIconFromFen(LinS.DWFen));
				T3JianghuluI.text = LinS.JHLInt.ToString();
				Show3OB.GetComponent<CanvasGroup>().DOFade(1f, 2f).OnComplete(delegate
				{
					Show6();
				});
				break;
			case EnumMubiao.Jianghu:
			{
				MBTitle.text = "门派交互，立足江湖";
				Show4OB.SetActive(true);
				// Favour is summed in three groups of sects, which fill the three totals shown.
				// Each key is read with the dictionary indexer, so every listed sect must be
				// present.
				valueA += LinS.HaoganDic[EnumNPCMenpai.Shaolin];
				valueA += LinS.HaoganDic[EnumNPCMenpai.Wudang];
				valueA += LinS.HaoganDic[EnumNPCMenpai.Emei];
				valueA += LinS.HaoganDic[EnumNPCMenpai.Huashan];
				valueA += LinS.HaoganDic[EnumNPCMenpai.Gaibang];
				valueA += LinS.HaoganDic[EnumNPCMenpai.Quanzhen];
				valueB += LinS.HaoganDic[EnumNPCMenpai.Xueshan];
				valueB += LinS.HaoganDic[EnumNPCMenpai.Mizong];
				valueB += LinS.HaoganDic[EnumNPCMenpai.Yinyang];
				valueB += LinS.HaoganDic[EnumNPCMenpai.Xuezhang];
				valueB += LinS.HaoganDic[EnumNPCMenpai.Songshan];
				valueC += LinS.HaoganDic[EnumNPCMenpai.Guangming];
				valueC += LinS.HaoganDic[EnumNPCMenpai.Kunlun];
				T4Zheng.text = valueA.ToString();
				T4Xie.text = valueB.ToString();
				T4Zhongli.text = valueC.ToString();
				List<TupleSP<EnumNPCMenpai, int>> BaseL = new List<TupleSP<EnumNPCMenpai, int>>();
				foreach (KeyValuePair<EnumNPCMenpai, int> item in LinS.HaoganDic)
				{
					BaseL.Add(new TupleSP<EnumNPCMenpai, int>(item.Key, item.Value));
				}
				// Sorts sects by favour, highest first, and names the top three. This needs at
				// least three entries, which the thirteen keys read above guarantee.
				BaseL.Sort((TupleSP<EnumNPCMenpai, int> a, TupleSP<EnumNPCMenpai, int> b) => b.Count.CompareTo(a.Count));
				T4Qiansan.text = ZFun.GO.GetMenpaiName(BaseL[0].Data) + "、" + ZFun.GO.GetMenpaiName(BaseL[1].Data) + "、" + ZFun.GO.GetMenpaiName(BaseL[2].Data);
				Show4OB.GetComponent<CanvasGroup>().DOFade(1f, 2f).OnComplete(delegate
				{
					Show6();
				});
				break;
			}
			case EnumMubiao.Shoucang:
			{
				MBTitle.text = "英雄秘籍，偏爱收藏";
				Show5OB.SetActive(true);
				List<SkillD> skillList = new List<SkillD>();
				List<RenD> renList = new List<RenD>();
				// Entries whose Count is -1 are counted as collected and kept for the top-three
				// list.
				foreach (TupleSP<SkillD, int> cangjingge in LinS.CangjinggeList)
				{
					if (cangjingge.Count == -1)
					{
						valueA++;
						skillList.Add(cangjingge.Data);
					}
				}
				foreach (TupleSP<RenD, int> yingxiongp in LinS.YingxiongpList)
				{
					if (yingxiongp.Count == -1)
					{
						valueB++;
						renList.Add(yingxiongp.Data);
					}
				}
				T5WXCount.text = valueA.ToString();
				float ratio = 0f;
				// Collection percent is measured against a fixed 235 skills (135 heroes below). It
				// is capped at 98, and anything under 1% shows a text label instead.
				ratio = valueA / 235f;
				int percent = (int)(ratio * 100f);
				if (percent > 98)
				{
					percent = 98;
				}
				if (percent <= 0)
				{
					T5WXWancheng.text = "不到1%";
				}
				else
				{
					T5WXWancheng.text = percent + "%";
				}
				// Sorts by Pinzhi, highest first, then joins up to three names with the
				// enumeration comma. An empty list gives an empty string.
				skillList.Sort((SkillD a, SkillD b) => b.Pinzhi.CompareTo(a.Pinzhi));
				string names = string.Empty;
				if (skillList.Count >= 3)
				{
					names = skillList[0].Name + "、" + skillList[1].Name + "、" + skillList[2].Name;
				}
				else if (skillList.Count >= 2)
				{
					names = skillList[0].Name + "、" + skillList[1].Name;
				}
				else if (skillList.Count >= 1)
				{
					names = skillList[0].Name;
				}
				else
				{
					names = string.Empty;
				}
				T5WXQiansan.text = names;
				T5RWCount.text = valueB.ToString();
				ratio = 0f;
				ratio = valueB / 135f;
				percent = (int)(ratio * 100f);
				if (percent > 98)
				{
					percent = 98;
				}
				if (percent <= 0)
				{
					T5RWWancheng.text = "不到1%";
				}
				else
				{
					T5RWWancheng.text = percent + "%";
				}
				renList.Sort((RenD a, RenD b) => b.Pinzhi.CompareTo(a.Pinzhi));
				names = string.Empty;
				if (renList.Count >= 3)
				{
					names = renList[0].Name + "、" + renList[1].Name + "、" + renList[2].Name;
				}
				else if (renList.Count >= 2)
				{
					names = renList[0].Name + "、" + renList[1].Name;
				}
				else if (renList.Count >= 1)
				{
					names = renList[0].Name;
				}
				else
				{
					names = string.Empty;
				}
				T5RWQiansan.text = names;
				Show5OB.GetComponent<CanvasGroup>().DOFade(1f, 2f).OnComplete(delegate
				{
					Show6();
				});
				break;
			}
			}
			// Runs right after the fade starts, not when it finishes.
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}

		private void Show6()
		{
			Show6OB.SetActive(true);
			// remaining is the event's end round minus the total rounds so far. Example: 40 - 35 =
			// 5 days.
			ZhuxianD zhuxianD = LinS.ZhuxianList[GetNearZIndex()];
			int remaining = zhuxianD.Huihe - LinS.HuiheDic[EnumHuihe.Zong];
			T6HuiheSheng.text = "距离最近的江湖事件【 " + zhuxianD.Name + " 】结束，还剩 <color=#F85454>" + remaining + "</color> 天。";
			T6Need.text = "需求声望 " + zhuxianD.NeedLevel + " 级";
			Show6OB.GetComponent<CanvasGroup>().DOFade(1f, 2f).OnComplete(delegate
			{
				Show7();
			});
		}

		private void Show7()
		{
			Show7OB.SetActive(true);
			// Exactly one of the three messages applies. A negative change is shown as its
			// magnitude, so -4 reads as a decrease of 4.
			if (_shaneCha > 0)
			{
				T7Jiaohu.text = "近日与正派接触较多\n善恶增加了" + _shaneCha + "。\n";
			}
			if (_shaneCha == 0)
			{
				T7Jiaohu.text = "近日门派作风中立。\n善恶值无变化。\n";
			}
			if (_shaneCha < 0)
			{
				T7Jiaohu.text = "近日与邪派接触较多，善恶减少了" + -_shaneCha + "。\n";
			}
			Show7OB.GetComponent<CanvasGroup>().DOFade(1f, 2f).OnComplete(delegate
			{
				Show8();
			});
		}

		private void Show8()
		{
			Show8OB.SetActive(true);
			T8Level.text = "弟子平均等级<color=#EC8311> " + _PJLevel + " </color>，影响收益<color=#EC8311> " + _Shouyi + "% </color>";
			T8Huihe.text = "今日还能游玩" + _todayHuihe + "个回合";
			// The tavern object is shown only when the total round count is at least 2 more than
			// the Zhaomu count. Example: Zong 10 with Zhaomu 8 shows it, while Zhaomu 9 hides it.
			if (LinS.HuiheDic[EnumHuihe.Zong] - 2 >= LinS.HuiheDic[EnumHuihe.Zhaomu])
			{
				JiuguanOB.SetActive(true);
			}
			else
			{
				JiuguanOB.SetActive(false);
			}
			// This is the last panel, so its fade has no follow-up.
			Show8OB.GetComponent<CanvasGroup>().DOFade(1f, 2f);
		}

		public void BtnToNext()
		{
			AudioController.Play("Button2");
			SMF.ShowDaTishi("江湖的日历又翻过一天");
			SMF.WanchengNewbie(13);
			SMF.Main.OnJinqMBXuanfu.RefreshMe();
			// Disabling this object means the next enable runs the whole sequence again.
			base.gameObject.SetActive(false);
		}

		/// <summary>
		/// Returns the first main event that is not in ZhuxianOKList and whose end round has not
		/// passed. If no event qualifies, it falls back to the last index.
		/// </summary>
		private int GetNearZIndex()
		{
			for (int i = 0; i < LinS.ZhuxianList.Count; i++)
			{
				if (!LinS.ZhuxianOKList.Contains(LinS.ZhuxianList[i].ZKey) && LinS.ZhuxianList[i].Huihe >= LinS.HuiheDic[EnumHuihe.Zong])
				{
					return i;
				}
			}
			return LinS.ZhuxianList.Count - 1;
		}
	}
}
