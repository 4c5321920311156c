/*
 * A picker that lists the leader and every disciple whose key is not yet in LinS.HaveXingdongL.
 * The leader is checked under the key "Player". When that list holds as many keys as there are
 * people, for example 4 keys with 3 disciples plus the leader, only the NoDiziOB notice is shown.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
	public class OnChooseDZZJ : MonoBehaviour
	{
		[SerializeField]
		public Transform DiziListContentTS;

		[SerializeField]
		public GameObject TempDiziListOne;

		[SerializeField]
		public GameObject NoDiziOB;


		/// <summary>
		/// NoDiziOB is reset only here, so a later RefreshList never hides it again.
		/// </summary>
		void OnEnable()
		{
			NoDiziOB.SetActive(false);
			ZInit();
		}

		public void BtnCloseMe()
		{
			AudioController.Play("Button1");
			this.gameObject.SetActive(false);
		}

		void ZInit()
		{
			ZFun.GO.ClearZiOB(DiziListContentTS);

			if (LinS.HaveXingdongL.Count >= LinS.DiziList.Count + 1)
			{
				NoDiziOB.SetActive(true);
				return;
			}

			//自己
			if (!LinS.HaveXingdongL.Contains("Player"))
			{
				GameObject tempOB = Instantiate(TempDiziListOne, DiziListContentTS);
				tempOB.SetActive(true);
				tempOB.GetComponent<OnTempChooseZJOne>().ZInit(RenFun.PlayerD);
			}

			//弟子
			for (int i = 0; i < LinS.DiziList.Count; i++)
			{
				if (LinS.HaveXingdongL.Contains(LinS.DiziList[i].ZKey))
				{
					continue;
				}

				GameObject tempOB = Instantiate(TempDiziListOne, DiziListContentTS);
				tempOB.SetActive(true);
				tempOB.GetComponent<OnTempChooseZJOne>().ZInit(LinS.DiziList[i]);
			}
		}


		//外部调用
		public void RefreshList()
		{
			ZInit();
		}
	}
}
