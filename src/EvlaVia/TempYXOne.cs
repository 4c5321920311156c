/*
 * A hero card. ZInit shows the icon, the name coloured by Pinzhi, and either a "have/need" count
 * or a received badge. A click tells the owning OnYingxiongP panel about the hero and whether it
 * can be received. For a Pinzhi needing 10, a count of 4 shows "4/10" and a click passes false. A
 * count of 12 or -1 shows the badge and passes true.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using LitJson;

namespace EvlaVia
{
    public class TempYXOne : MonoBehaviour
    {
        /// <summary>
        /// Count passed to ZInit; -1 means already received.
        /// </summary>
        private int _nowCount = 0;
        /// <summary>
        /// Needed count for the Pinzhi, forced to -99 when received or reached so BtnMe's
        /// comparison passes even for a count of -1.
        /// </summary>
        private int _maxCount = 0;

        public Image IMGIcon;
        public Text TName;
        public Text TCount;
        public GameObject YishouluOB;

        /// <summary>
        /// Set by ZInit rather than in the Inspector; BtnMe calls it, so ZInit must run first.
        /// </summary>
        [HideInInspector]
        public OnYingxiongP YingxiongPanel;

        private RenD _meRenD = new RenD();

        public void ZInit(RenD CoD,OnYingxiongP CoP,int CoCount)
        {
            _nowCount = CoCount;
            YingxiongPanel = CoP;
            _meRenD = CoD;
            IMGIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + CoD.PICZKey);
            TName.text = CoD.Name;
            TName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi);
            _maxCount = ZFun.GO.GetPinzhiNeedCount(CoD.Pinzhi);
            if (CoCount == -1)
            {
                TCount.gameObject.SetActive(false);
                YishouluOB.SetActive(true);
                _maxCount = -99;
            }
            else
            {
                // Reaching the requirement exactly counts as enough: 10 of 10 shows the badge.
                if(CoCount >= _maxCount)
                {
                    TCount.gameObject.SetActive(false);
                    YishouluOB.SetActive(true);
                    _maxCount = -99;
                }
                else
                {
                    YishouluOB.SetActive(false);
                    TCount.gameObject.SetActive(true);
                    TCount.text = CoCount + "/" + _maxCount;
                }
                
            }
        }

        public void BtnMe()
        {
            AudioController.Play("Button2");
            bool isShoulu = false;
            if (_nowCount >= _maxCount)
            {
                isShoulu = true;
            }
            // isShoulu tells the panel whether this hero can be received now. It is false only while
            // the count is below the requirement.
            YingxiongPanel.JieshouYXBtn(_meRenD, isShoulu);
        }

    }
}
