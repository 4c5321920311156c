/*
 * Drives a two-tab disciple panel: tab 0 lists the leader and every disciple, and tab 1 edits the
 * battle lineup kept in the shared LinS.ChuzhanDiziList. Lineup slots call JieshouCZUPXiachang to
 * take a member out, and available-list entries call JieshouCZDiziList to put one in. Each edit
 * changes the shared list at once, sets _isChanged and redraws the affected view. Nothing reaches
 * the server until BtnConfirmChange sends the lineup with action 1031, and only a Success reply
 * clears the pending flag. Awake registers the panel on SceneManagerFun so slot components can
 * find it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EvlaVia
{
	public class OnAllDizi : MonoBehaviour
	{
		private SceneManagerFun SMF;

		[Header("初始值0为门派弟子,1为出战弟子"), SerializeField]
		public GameObject ShowAllDiziOB;

		[SerializeField]
		public Transform AllDiziParentTS;

		[SerializeField]
		public GameObject TempAllDiziOne;

		[Header("==========================出战 管理"), SerializeField]
		public GameObject ShowChuzhanOB;

		[SerializeField]
		public List<GameObject> UPCZDiziOBList;

		[SerializeField]
		public Image UPCZZhangmenIcon;

		[SerializeField]
		public Text UPCZZhangmenName;

		[SerializeField]
		public Text UPCZZhangmenLevel;

		[SerializeField]
		public Transform CZDiziListParentTS;

		[SerializeField]
		public GameObject TempCZDiziListOne;

		[SerializeField]
		public GameObject NoDiziOB;

		[SerializeField]
		public GameObject BtnConfirmChangeOB;
		/// <summary>
		/// Set by any lineup edit and cleared only by a Success reply. As a field it outlives
		/// disabling the panel, so an unsent edit still shows the confirm button on the next
		/// OnEnable.
		/// </summary>
		private bool _isChanged;


		private void Awake()
		{
			// Needs an object named "SceneManagerFun" in the scene; the back-reference set next is
			// how OnChuzhanUpOne slots reach JieshouCZUPXiachang.
			SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
			SMF.OnAllDizi = this;
		}

		private void OnEnable()
		{
			// Each opening starts on the sect tab; the confirm button stays shown while a lineup edit is unsent.
			BtnConfirmChangeOB.SetActive(_isChanged);
			TGDizi(0);
		}

		public void BtnCloseDizi()
		{
			AudioController.Play("Button1");
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// Any CoI other than 0 or 1 plays the sound but leaves both tabs unchanged.
		/// </summary>
		public void TGDizi(int CoI)
		{
			AudioController.Play("Button2");

			//0为门派弟子,1为出战弟子
			switch (CoI)
			{
				case 0:
					ShowAllDiziOB.SetActive(true);
					ShowChuzhanOB.SetActive(false);
					ShowAllDizi();
					break;
				case 1:
					ShowAllDiziOB.SetActive(false);
					ShowChuzhanOB.SetActive(true);
					ShowChuzhanUP();
					ShowCZListDizi();
					break;
			}
		}

		/// <summary>
		/// Sorts a copy, so LinS.DiziList keeps its own order. The leader is inserted after sorting
		/// so it is always first whatever its rank. For example, disciples with Pinzhi 1, 3, 2
		/// become 3, 2, 1, then the leader is placed in front.
		/// </summary>
		public void ShowAllDizi()
		{
			ShowAllDiziOB.SetActive(true);
			ShowChuzhanOB.SetActive(false);
			ZFun.GO.ClearZiOB(AllDiziParentTS);

			//按品阶排序
			List<RenD> tempList = new List<RenD>(LinS.DiziList.ToArray());
			// Comparing b to a gives descending Pinzhi; List.Sort is not stable, so disciples of
			// equal Pinzhi may come out in any order.
			tempList.Sort(delegate(RenD a, RenD b) { return b.Pinzhi.CompareTo(a.Pinzhi); });
			//把掌门插到list第一个位置
			tempList.Insert(0, RenFun.PlayerD);

			for (int i = 0; i < tempList.Count; i++)
			{
				GameObject tempOB = Instantiate(TempAllDiziOne, AllDiziParentTS);
				tempOB.SetActive(true);
				tempOB.GetComponent<OnTempAllDiziOne>().ZInit(tempList[i]);
			}
		}

		/// <summary>
		/// Every slot is emptied first, then slot i is filled from lineup entry i, so a shorter
		/// lineup leaves the trailing slots empty. UPCZDiziOBList needs at least as many entries as
		/// the lineup, or indexing it throws.
		/// </summary>
		public void ShowChuzhanUP()
		{
			ShowAllDiziOB.SetActive(false);
			ShowChuzhanOB.SetActive(true);

			UPCZZhangmenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + RenFun.PlayerD.PICZKey);
			UPCZZhangmenName.text = RenFun.PlayerD.Name;
			UPCZZhangmenName.color = ZFun.GO.GetColorFromPinzhi(RenFun.PlayerD.Pinzhi);
			UPCZZhangmenLevel.text = RenFun.PlayerD.Level.ToString();

			foreach (GameObject OB in UPCZDiziOBList)
			{
				OB.transform.parent.GetComponent<OnChuzhanUpOne>().CloseShow();
			}

			for (int i = 0; i < LinS.ChuzhanDiziList.Count; i++)
			{
				UPCZDiziOBList[i].SetActive(true);
				UPCZDiziOBList[i].transform.parent.GetComponent<OnChuzhanUpOne>().ZInit(LinS.ChuzhanDiziList[i]);
			}
		}

		//收到卸下弟子
		public void JieshouCZUPXiachang(RenD CoD)
		{
			_isChanged = true;
			BtnConfirmChangeOB.SetActive(true);

			LinS.ChuzhanDiziList.Remove(CoD);
			ShowCZListDizi();
		}

		/// <summary>
		/// Offers only disciples not already in the lineup, highest Pinzhi first; the leader is
		/// never offered here. NoDiziOB appears when nothing is listed, either because there are no
		/// disciples or because all of them are already in the lineup.
		/// </summary>
		public void ShowCZListDizi()
		{
			ZFun.GO.ClearZiOB(CZDiziListParentTS);
			NoDiziOB.SetActive(false);

			//按品阶排序
			List<RenD> tempList = new List<RenD>(LinS.DiziList.ToArray());
			tempList.Sort(delegate(RenD a, RenD b) { return b.Pinzhi.CompareTo(a.Pinzhi); });

			bool tempIsChoose = false;
			for (int i = 0; i < tempList.Count; i++)
			{
				if (LinS.ChuzhanDiziList.Contains(tempList[i]))
				{
					continue;
				}

				tempIsChoose = true;
				GameObject tempOB = Instantiate(TempCZDiziListOne, CZDiziListParentTS);
				tempOB.SetActive(true);
				tempOB.GetComponent<OnTempCZDiziListOne>().ZInit(tempList[i]);
			}

			if (!tempIsChoose)
			{
				NoDiziOB.SetActive(true);
			}
		}

		//收到可出战弟子
		public void JieshouCZDiziList(RenD CoD)
		{
			_isChanged = true;
			BtnConfirmChangeOB.SetActive(true);

			LinS.ChuzhanDiziList.Add(CoD);
			ShowChuzhanUP();
		}

		/// <summary>
		/// The button sound plays even when there is nothing to send. Keys are joined with "|" and
		/// no trailing separator: keys a, b, c give "a|b|c", one key gives just that key, and an
		/// empty lineup sends an empty string.
		/// </summary>
		public void BtnConfirmChange()
		{
			AudioController.Play("Button1");

			if (!_isChanged)
			{
				return;
			}

			string tempSendS = String.Empty;
			for (int i = 0; i < LinS.ChuzhanDiziList.Count; i++)
			{
				tempSendS += LinS.ChuzhanDiziList[i].ZKey;
				if (i < LinS.ChuzhanDiziList.Count - 1)
				{
					tempSendS += "|";
				}
			}

			var tempAction = new ActionParam();
			tempAction["CZDiziS"] = tempSendS;
			Net.Instance.Send(1031, this.OnCZDiziConfirmCB, tempAction, true);
		}

		/// <summary>
		/// A null result is ignored. A repeated or missing login returns to the "Denglu" scene. Any
		/// code not handled here leaves _isChanged set, so the confirm button stays shown for a
		/// retry.
		/// </summary>
		private void OnCZDiziConfirmCB(ActionResult actionResult)
		{
			if (actionResult != null)
			{
				if (actionResult.Get<Int32>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<Int32>("SFanhui") == (int)EnumSF.UnLogin)
				{
					SMF.LoadScene("Denglu");
				}
				else if (actionResult.Get<Int32>("SFanhui") == (int)EnumSF.PanDuanShiBai)
				{
					SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
				}
				else if (actionResult.Get<Int32>("SFanhui") == (int)EnumSF.BuZu)
				{
					SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
				}
				else if (actionResult.Get<Int32>("SFanhui") == (int)EnumSF.Success)
				{
					_isChanged = false;
					BtnConfirmChangeOB.SetActive(false);
					SMF.WanchengNewbie(9);
				}
			}
		}
	}
}
