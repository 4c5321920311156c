/*
 * An icon for one combatant. ZInit stores the RenD, its index and its side, loads the portrait,
 * and shows one of two frames according to side. It then clears the done state. SetXingdong keeps
 * IsMeXDOK and the visibility of XingdongOKOB in step, so the flag should be changed only through
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.Events;



namespace EvlaVia
{
    public class OnTempXingdongOne : MonoBehaviour
    {

        [HideInInspector]
        public int MeIndex; //索引
        [HideInInspector]
        public bool IsMeXDOK; //是否可以行动
        public Image MeIcon; //头像
        public GameObject KuangMeOB; //红框
        public GameObject KuangDiOB; //蓝框
        public GameObject XingdongOKOB; //行动完毕

        [HideInInspector]
        public RenD MeRenD = new RenD();

        [HideInInspector]
        public bool IsMePlayerSide = true;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="CoD"></param>
        /// <param name="CoI"></param>
        /// <param name="CoIsPlayerSide"></param>
        public void ZInit(RenD CoD, int CoI, bool CoIsPlayerSide)
        {
            MeIndex = CoI;
            MeRenD = CoD;
            MeIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + CoD.PICZKey);

            // KuangMeOB and KuangDiOB are always shown one at a time, and IsMePlayerSide records
            // the same choice for code that reads the icon's side later.
            if (CoIsPlayerSide)
            {
                IsMePlayerSide = true;
                KuangMeOB.SetActive(true);
                KuangDiOB.SetActive(false);
            }
            else
            {
                IsMePlayerSide = false;
                KuangMeOB.SetActive(false);
                KuangDiOB.SetActive(true);
            }

            // Every ZInit starts the icon as not done, even when the object is reused for another
            // combatant.
            SetXingdong(false);
        }

        /// <summary>
        /// 设置行动取值
        /// </summary>
        /// <param name="CoIsOK"></param>
        public void SetXingdong(bool CoIsOK)
        {
            IsMeXDOK = CoIsOK;
            XingdongOKOB.SetActive(CoIsOK);
        }

    }
}
