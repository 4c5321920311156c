/*
 * A list button that asks its OnBangzhu to open the detail child whose name equals MeS.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace EvlaVia
{
	public class OnBZListOne : MonoBehaviour
	{
		public OnBangzhu OnBangzhu;
		public string MeS;

		public void BtnMe()
		{
			AudioController.Play("Button2");
			OnBangzhu.ShowOne(MeS);
		}
	}
}
