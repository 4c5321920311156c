/*
 * Shows one of two leaderboards, by index: 0 for EXP and 1 for Lunjian. A list is fetched from the
 * server (request 1042) only when it is empty. Otherwise it is redrawn only when switching to a
 * different tab from the one _nowInt records. Each callback ignores the result's contents and
 * draws from the matching LinS list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
	public class OnPaihang : MonoBehaviour
	{
		public Transform PHParentTS;

		public GameObject TempPHEXPOne;

		public GameObject TempPHLunjianOne;

		/// <summary>
		/// -1 means nothing has been drawn yet. Each Show method sets it to the tab it drew.
		/// </summary>
		private int _nowInt = -1;

		private void Start()
		{
			_nowInt = -1;
		}

		/// <summary>
		/// Always opens the EXP tab. Once that tab has been drawn, re-enabling with a cached list
		/// keeps the existing rows.
		/// </summary>
		private void OnEnable()
		{
			Debug.Log("a1");
			ShowPH(0);
		}

		public void BtnClosePH()
		{
			AudioController.Play("Button1");
			gameObject.SetActive(false);
		}

		private void ShowPH(int CoI)
		{
			if (CoI == 0)
			{
				Debug.Log(LinS.PHExpList.Count);
				if (LinS.PHExpList.Count <= 0)
				{
					ActionParam actionParam = new ActionParam();
					actionParam["PHType"] = "EXP";
					Net.Instance.Send(1042, OnGetEXPPaihangCB, actionParam);
				}
				else if (_nowInt != 0)
				{
					ShowEXP();
				}
			}
			else if (CoI == 1)
			{
				if (LinS.PHLunjianList.Count <= 0)
				{
					ActionParam actionParam = new ActionParam();
					actionParam["PHType"] = "Lunjian";
					Net.Instance.Send(1042, OnGetLunjianPaihangCB, actionParam);
				}
				else if (_nowInt != 1)
				{
					ShowLunjian();
				}
			}
		}

		private void OnGetEXPPaihangCB(ActionResult actionResult)
		{
			if (actionResult != null)
			{
				ShowEXP();
			}
		}

		private void OnGetLunjianPaihangCB(ActionResult actionResult)
		{
			if (actionResult != null)
			{
				ShowLunjian();
			}
		}

		/// <summary>
		/// Clears the old rows, then creates one row per entry, with ranks starting at 1.
		/// </summary>
		private void ShowEXP()
		{
			ZFun.GO.ClearZiOB(PHParentTS);
			for (int i = 0; i < LinS.PHExpList.Count; i++)
			{
				GameObject ooOB = Object.Instantiate(TempPHEXPOne, PHParentTS);
				ooOB.SetActive(true);
				ooOB.GetComponent<TempPHEXPOne>().ZInit(i + 1, LinS.PHExpList[i]);
			}
			_nowInt = 0;
		}

		private void ShowLunjian()
		{
			ZFun.GO.ClearZiOB(PHParentTS);
			for (int i = 0; i < LinS.PHLunjianList.Count; i++)
			{
				GameObject ooOB = Object.Instantiate(TempPHLunjianOne, PHParentTS);
				ooOB.SetActive(true);
				ooOB.GetComponent<TempPHLunjianOne>().ZInit(i + 1, LinS.PHLunjianList[i]);
			}
			_nowInt = 1;
		}

		/// <summary>
		/// CoS is not used. Only the index picks the tab.
		/// </summary>
		public void PHSwitchTG(int CoI, string CoS)
		{
			AudioController.Play("Button2");
			ShowPH(CoI);
		}
	}
}
