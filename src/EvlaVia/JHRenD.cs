/*
 * Data for one JHRen built by JHRenFun. Gongneng lists the actions available with this person in
 * the order they were added. Menpai stays None and HaoganI stays 0 unless the Shenfen is one of
 * the four that read them.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 江湖人，跟NPCMenpaiD不同，由JHRenFun创建。
    /// </summary>
    public class JHRenD
    {
        public string ZKey;
        public EnumJHShenfen Shenfen;
        public List<EnumJHRenGN> Gongneng = new List<EnumJHRenGN>();
        public EnumNPCMenpai Menpai = EnumNPCMenpai.None;
        public bool IsHaveHanhua;
        public string HanhuaS = string.Empty;
        public string DuihuaS = string.Empty;
        public int HaoganI;
        public string ZhuxianZKey = string.Empty;
        public string PTName = string.Empty;
        public string PTDes = string.Empty;

        public JHRenD()
        {
        }
    }
}
