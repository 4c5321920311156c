/*
 * Data for one Lunjian entry: DWFen, EXP, XishuType and the IsTZOK flag, plus a user id and names,
 * which default to -1 and to empty strings.
 */
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 论剑
    /// </summary>
    public class LunjianD
    {
        public int DWFen;
        public int EXP;
        public EnumXishuType XishuType = EnumXishuType.None;
        public bool IsTZOK;

        public int UserId = -1;
        public string MPName = string.Empty;
        public string ZJName = string.Empty;

        public LunjianD()
        {
        }
    }
}
