/*
 * One skill grid cell that a locked state and an empty or filled state control. SetOpen locks or
 * unlocks the cell. SetFirst empties it. ZInit fills it only while it is empty and unlocked, so a
 * filled cell ignores further ZInit calls until SetFirst runs. A click passes the stored skill to
 * SMF.JieshouSkillBtn.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace EvlaVia
{
	public class OnCJGrid : MonoBehaviour
	{
		private SceneManagerFun SMF;

		[UnityEngine.HideInInspector]
		public bool IsHave;

		[UnityEngine.HideInInspector]
		public bool IsLocked;

		[UnityEngine.HideInInspector]
		public int GridNUm;


		[SerializeField]
		public GameObject LockOB;

		[UnityEngine.HideInInspector]
		public EnumSkillType Type;

		[SerializeField]
		public GameObject SkillOB;


		[SerializeField]
		public Text SkillName;

		public SkillD MeSkillD = new SkillD();


		void Awake()
		{
			SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();

			// The number comes from the object name: "Grid (3)" becomes "3" and then 3. A name of
			// any other shape makes Int32.Parse throw.
			string tempS = this.gameObject.name;
			tempS = tempS.Replace("Grid (", string.Empty);
			tempS = tempS.Replace(")", string.Empty);
			GridNUm = Int32.Parse(tempS);
		}

		public void SetFirst()
		{
			IsHave = false;
			Type = EnumSkillType.None;
			MeSkillD = new SkillD();
			SkillOB.SetActive(false);
		}

		public void SetOpen(bool CoIsOpen)
		{
			IsLocked = !CoIsOpen;
			LockOB.SetActive(!CoIsOpen);
			SkillOB.SetActive(false);
		}

		public void ZInit(SkillD CoD)
		{
			if (IsHave || IsLocked)
			{
				return;
			}

			IsHave = true;
			Type = CoD.Type;
			MeSkillD = CoD;
			SkillOB.SetActive(true);

			SkillName.text = CoD.Name;
			SkillName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi);
		}

		public void BtnMe()
		{
			AudioController.Play("Button1");
			if (!IsHave || IsLocked)
			{
				return;
			}

			SMF.JieshouSkillBtn(MeSkillD);
		}
	}
}
