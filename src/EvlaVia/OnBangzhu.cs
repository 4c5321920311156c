/*
 * A help panel that switches between a topic list and a detail area. ShowOne hides every detail
 * child and then shows only the one whose name matches. Each enable and each close of a detail
 * page returns to the list.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace EvlaVia
{
	public class OnBangzhu : MonoBehaviour
	{
		[SerializeField]
		public GameObject ListOB;

		[SerializeField]
		public GameObject JutiOB;

		[SerializeField]
		public GameObject CloseJutiOB;

		void OnEnable()
		{
			ListOB.SetActive(true);
			JutiOB.SetActive(false);
			CloseJutiOB.SetActive(false);
		}

		public void ShowOne(string CoS)
		{
			ListOB.SetActive(false);
			JutiOB.SetActive(true);

			for (int i = 0; i < JutiOB.transform.childCount; i++)
			{
				JutiOB.transform.GetChild(i).gameObject.SetActive(false);
			}

			// CoS must name a child of JutiOB; a plain name only searches direct children, and if
			// nothing matches, Find returns null and this line throws.
			JutiOB.transform.Find(CoS).gameObject.SetActive(true);
			CloseJutiOB.SetActive(true);
		}

		public void BtnCloseJutiOne()
		{
			AudioController.Play("Button1");
			ListOB.SetActive(true);
			JutiOB.SetActive(false);
			CloseJutiOB.SetActive(false);
		}

		public void BtnCloseMe()
		{
			AudioController.Play("Button1");
			this.gameObject.SetActive(false);
		}
	}
}
