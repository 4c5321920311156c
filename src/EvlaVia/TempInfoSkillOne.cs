/*
 * One row of a skill collection list. ZInit stores the SkillD and its owning OnInfoSkill, colors
 * the name by quality and the type by group, and shows either the collected marker or a now/needed
 * count. A click passes the stored SkillD back to the owner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class TempInfoSkillOne : MonoBehaviour
    {
        [HideInInspector]
        public OnInfoSkill OnInfoSkill;
        public Text TName;
        public Text TType;
        public GameObject YishouluOB;
        public GameObject CountOB;
        public Text TNowCount;
        public Text TNeedCount;
        SkillD _meD = new SkillD();


        #region Button
        public void ZInit(SkillD CoD, OnInfoSkill CoUP, int CoCount)
        {
            _meD = CoD;
            OnInfoSkill = CoUP;
            TName.text = CoD.Name;
            TName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi);
            TType.text = ZFun.GO.GetNameFromSkillType(CoD.Type);
            // Types share colors by group: Jian, Bingqi and Andu are cyan, and Quanzhang and
            // Zhitui are Zongse. Any unlisted type keeps the text's current color.
            switch(CoD.Type)
            {
                case EnumSkillType.Jian:
                case EnumSkillType.Bingqi:
                case EnumSkillType.Andu:
                    TType.color = ZFun.GO.GetTYColor(EnumTYColor.Cyan);
                    break;
                case EnumSkillType.Quanzhang:
                case EnumSkillType.Zhitui:
                    TType.color = ZFun.GO.GetTYColor(EnumTYColor.Zongse);
                    break;
                case EnumSkillType.Neigong:
                    TType.color = ZFun.GO.GetTYColor(EnumTYColor.White);
                    break;
                case EnumSkillType.Qinggong:
                    TType.color = ZFun.GO.GetTYColor(EnumTYColor.Green);
                    break;
                case EnumSkillType.Teji:
                    TType.color = ZFun.GO.GetTYColor(EnumTYColor.Orange);
                    break;
            }

            

            // A count of -1 shows the collected object. Otherwise the count shows: for example, 3
            // of a quality needing 10 reads 3 and /10.
            if (CoCount == -1)
            {
                YishouluOB.SetActive(true);
                CountOB.SetActive(false);
            }
            else
            {
                YishouluOB.SetActive(false);
                CountOB.SetActive(true);
                TNowCount.text = CoCount.ToString();
                TNeedCount.text = "/" + ZFun.GO.GetPinzhiNeedCount(CoD.Pinzhi).ToString();
            }
        }

        public void BtnMe()
        {
            AudioController.Play("Button2");
            // OnInfoSkill is set only by ZInit, so a row must be initialized before it is clicked.
            OnInfoSkill.JieshouSkillBtn(_meD);
        }
        #endregion
    }
}
