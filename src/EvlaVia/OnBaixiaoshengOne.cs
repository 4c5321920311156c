/*
 * One FAQ entry. Its answer is hidden whenever the entry is enabled and toggled on each click.
 * After a click the entry rebuilds its own layout and then asks the parent panel to rebuild the
 * whole content, both at the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace EvlaVia
{
	public class OnBaixiaoshengOne : MonoBehaviour
	{
		public OnBaixiaosheng OnBaixiaosheng;

		[SerializeField]
		public GameObject AnswerOB;

		void OnEnable()
		{
			AnswerOB.SetActive(false);
			RefreshLayout(this.gameObject.GetComponent<RectTransform>());
		}

		public void BtnMe()
		{
			AudioController.Play("Button2");
			if (AnswerOB.activeSelf)
			{
				AnswerOB.SetActive(false);
			}
			else
			{
				AnswerOB.SetActive(true);
			}

			RefreshLayout(this.gameObject.GetComponent<RectTransform>());
			// The entry's own rebuild changes only its height; without the parent rebuild the
			// entries below would not move. The OnBaixiaosheng field must be assigned.
			OnBaixiaosheng.RefreshMeContent();
		}

		void RefreshLayout(RectTransform CoR)
		{
			StartCoroutine(IERefreshLayout(CoR));
		}

		IEnumerator IERefreshLayout(RectTransform CoR)
		{
			yield return new WaitForEndOfFrame();
			LayoutRebuilder.ForceRebuildLayoutImmediate(CoR);
		}
	}
}
