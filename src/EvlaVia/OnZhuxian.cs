/*
 * Each time the panel is enabled, shows the next pending Zhuxian entry: GetNearZIndex picks the
 * entry, and ZInit copies its fields into the texts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace EvlaVia
{
    public class OnZhuxian : MonoBehaviour
    {
        public Text TName;
        public Text TTime;
        public Text TDidian;
        public Text TRenName;
        public Text TRenCount;
        public Text TSkillName;
        public Text TSkillCount;


        #region Base Method

        private void OnEnable()
        {
            ZInit();
        }
        #endregion

        #region Button
        public void ZInit()
        {
            // LinS.ZhuxianList must be non-empty; an empty list yields index -1 here.
            ZhuxianD meD = LinS.ZhuxianList[GetNearZIndex()];
            TName.text = meD.Name;
            TTime.text = ZFun.GO.GetJianghuTime(meD.Huihe);
            TDidian.text = meD.Didian;
            TRenName.text = meD.JHRenName;
            TRenCount.text = meD.JHRenCount.ToString();
            TSkillName.text = meD.JHSkillName;
            TSkillCount.text = meD.JHSkillCount.ToString();
        }

        int GetNearZIndex()
        {
            for (int i = 0; i < LinS.ZhuxianList.Count; i++)
            {
                // Skips entries already in ZhuxianOKList and entries whose Huihe is below the
                // current Zong value. With Zong 10 and Huihe values 5, 12 and 20, where 12 is
                // done, index 2 is chosen.
                if (LinS.ZhuxianOKList.Contains(LinS.ZhuxianList[i].ZKey) || LinS.ZhuxianList[i].Huihe < LinS.HuiheDic[EnumHuihe.Zong])
                {
                    continue;
                }
                return i;
            }
            // When every entry is skipped, the last entry is shown.
            return LinS.ZhuxianList.Count - 1;
        }

        public void BtnCloseMe()
        {
            AudioController.Play("Button1");
            gameObject.SetActive(false);
        }
        #endregion
    }
}
