/*
 * Carries the state of one fight: the two sides as RenD lists, the fight type, the outcome flags,
 * the JHRenD involved, and the TZ opponent's names and user id.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 战斗信息
    /// </summary>
    public class FightInfo
    {
        public List<RenD> PList = new List<RenD>();
        public List<RenD> DList = new List<RenD>();
        public EnumFightType FightType = EnumFightType.None;
        public int DiZhuanshiI;
        public bool IsPlayerWin;
        public JHRenD JHRenD = new JHRenD();
        public bool IsJishaBoss;
        public string ZhuxianZKey = string.Empty;

        public string TZMenpaiName = string.Empty;
        public string TZZhujueName = string.Empty;
        public int TZUserId = -1;

        public float GuaiHPBi = 1f;
    }
}
