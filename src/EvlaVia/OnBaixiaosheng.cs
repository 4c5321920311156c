/*
 * A scrolling FAQ panel that rebuilds the layout of its content rect when it opens and again when
 * an OnBaixiaoshengOne entry expands or collapses. Each rebuild waits for the end of the frame, so
 * size changes from objects just switched on or off are in place before
 * ForceRebuildLayoutImmediate recalculates the content.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace EvlaVia
{
	public class OnBaixiaosheng : MonoBehaviour
	{
		[SerializeField]
		public List<GameObject> OneOBList;

		[SerializeField]
		public RectTransform ContentRect;

		void OnEnable()
		{
			StartCoroutine(WaitRefresh());
		}

		public void BtnCloseMe()
		{
			AudioController.Play("Button1");
			this.gameObject.SetActive(false);
		}

		IEnumerator WaitRefresh()
		{
			yield return new WaitForEndOfFrame();
			RefreshLayout(ContentRect);
		}

		public void RefreshMeContent()
		{
			RefreshLayout(ContentRect);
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
