/*
 * One battle-lineup slot. ZInit shows a member and marks the slot filled. CloseShow hides it and
 * replaces the member with a fresh RenD. BtnXiachang does nothing on an empty slot; otherwise it
 * tells the panel to remove the member first and then clears the slot.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace EvlaVia
{
	public class OnChuzhanUpOne : MonoBehaviour
	{
		private SceneManagerFun SMF;

		[HideInInspector]
		public RenD _meRenD;

		private bool _isHave;

		[SerializeField]
		public GameObject RenOB;

		[SerializeField]
		public Image IMGIcon;

		[SerializeField]
		public Text TName;

		[SerializeField]
		public Text TLevel;


		private void Awake()
		{
			SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
		}

		public void ZInit(RenD CoD)
		{
			_meRenD = CoD;
			RenOB.SetActive(true);

			IMGIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + CoD.PICZKey);

			TName.text = CoD.Name;
			TName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi);
			TLevel.text = CoD.Level.ToString();

			_isHave = true;
		}

		public void BtnXiachang()
		{
			AudioController.Play("Button1");
			if (!_isHave || _meRenD.ZKey == string.Empty)
			{
				return;
			}

			SMF.OnAllDizi.JieshouCZUPXiachang(_meRenD);
			CloseShow();
		}

		public void CloseShow()
		{
			_isHave = false;
			RenOB.SetActive(false);
			_meRenD = new RenD();
		}
	}
}
