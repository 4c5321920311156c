/*
 * Data for one Juezhao built by JuezhaoFun. LengqueHuihe defaults to 8, and Buff and DeBuff
 * default to blank BuffD objects, which stay in place when no buff is configured.
 */
using System;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 绝招
    /// </summary>
    public class JuezhaoD
    {
        public string ZKey;
        public string Name = string.Empty;
        public string Description = string.Empty;
        public float ManaBi;
        public bool IsQuanti;
        public EnumJuezhaoType Type;
        public float Shuxing;
        public int LengqueHuihe = 8;
        public BuffD Buff = new BuffD();
        public BuffD DeBuff = new BuffD();
        public string ChatMS = string.Empty;

        public JuezhaoD()
        {
        }
    }
}
