/*
 * A challenge list row. ZInit picks a portrait from the opponent's XishuType, using a male sprite
 * 70% of the time and a female one otherwise. It shows both names and the rank title worked out
 * from DWFen, loads the rank icon named after that title, and disables the challenge button when
 * IsTZOK is set. BtnTiaozhan plays a sound and refuses with a tip when LinS.MenpaiLevel is below
 * 10.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using LitJson;

namespace EvlaVia
{
    public class TempTZListOne : MonoBehaviour
    {
        private SceneManagerFun SMF;
        private LunjianD _meLunjianD = new LunjianD();

        public Image RenIcon;
        public Image DuanweiIcon;
        public Text TMPName;
        public Text TZJName;
        public Text TDuanwei;
        public Button TZButton;

        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        public void ZInit(LunjianD CoD)
        {
            _meLunjianD = CoD;
            // A XishuType with no case here leaves RenIcon's overrideSprite as it was.
            switch (CoD.XishuType)
            {
                case EnumXishuType.Andu:
                    // Range with ints excludes the upper bound, giving 0 to 99; values 0 to 69 are
                    // 70 of 100, so the male sprite shows 70% of the time. The roll repeats on
                    // each ZInit, so re-filling a row can change the portrait.
                    if (UnityEngine.Random.Range(0, 100) < 70)
                    {
                        RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + "ZJNananqi");
                    }
                    else
                    {
                        RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + "ZJNvanqi");
                    }
                    break;
                case EnumXishuType.Bingqi:
                    if (UnityEngine.Random.Range(0, 100) < 70)
                    {
                        RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + "ZJNandao");
                    }
                    else
                    {
                        RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + "ZJNvgun");
                    }
                    break;
                case EnumXishuType.Jian:
                    if (UnityEngine.Random.Range(0, 100) < 70)
                    {
                        RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + "ZJNanjian");
                    }
                    else
                    {
                        RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + "ZJNvjian");
                    }
                    break;
                case EnumXishuType.Quanzhang:
                    if (UnityEngine.Random.Range(0, 100) < 70)
                    {
                        RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + "ZJNanquan");
                    }
                    else
                    {
                        RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + "ZJNvquan");
                    }
                    break;
                case EnumXishuType.Zhitui:
                    if (UnityEngine.Random.Range(0, 100) < 70)
                    {
                        RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + "ZJNanzhi");
                    }
                    else
                    {
                        RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + "ZJNvzhi");
                    }
                    break;
            }
            
            TMPName.text = CoD.MPName;
            TZJName.text = CoD.ZJName;
            TDuanwei.text = ZFun.GO.GetDuanweiFromFen(CoD.DWFen);
            // The icon path is the JiesuanBGRenIcon prefix plus the same rank title shown in
            // TDuanwei; Resources.Load returns null when no sprite has that name.
            DuanweiIcon.overrideSprite = Resources.Load<Sprite>(LinS.JiesuanBGRenIcon + ZFun.GO.GetDuanweiFromFen(CoD.DWFen));
            // IsTZOK true turns the button off and false turns it on, so a reused row is always
            // set one way or the other.
            if (CoD.IsTZOK)
            {
                TZButton.interactable = false;
            }
            else
            {
                TZButton.interactable = true;
            }
        }

        public void BtnTiaozhan()
        {
            AudioController.Play("Button2");
            // Level 9 is refused and level 10 passes the check.
            if(LinS.MenpaiLevel < 10)
            {
                SMF.ShowTishi("需要门派声望10级才能挑战", EnumTishiType.Xitong);
                return;
            }
        }
    }
}
