/*
 * One PaihangD record for a user: names, MenpaiEXP, DWFen and Zhuanshi, with numbers defaulting to
 * -1 and names to empty strings.
 */
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 排行D，自己用，账号服用。
    /// </summary>
    public class PaihangD
    {
        public int UserId = -1;
        public string MenpaiName = string.Empty;
        public string ZhujueName = string.Empty;
        public int MenpaiEXP = -1;
        public int DWFen = -1;
        public int Zhuanshi = -1;

        public PaihangD()
        {
        }
    }
}
