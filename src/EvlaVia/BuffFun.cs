/*
 * Builds BuffD instances through the shared GO instance, setting the buff kind, the debuff flag
 * and a random ChixuHuihe, and leaving Name unset.
 */
using System;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// Buff，状态。
    /// </summary>
    public class BuffFun
    {
        static BuffFun()
        {
            // Runs once before the class is first used; the public constructor still allows other
            // instances.
            BuffFun.GO = new BuffFun();
        }

        public BuffFun()
        {
        }


        public static BuffFun GO
        {
            get;
            private set;
        }



        /// <summary>
        /// 创建Buff
        /// </summary>
        /// <returns>The buff.</returns>
        public BuffD SCBuffD(EnumBuff CoBuff)
        {
            BuffD BuffIns = new BuffD();
            BuffIns.ZKey = "Buff";

            BuffIns.Buff = CoBuff;
            switch (CoBuff)
            {

                case EnumBuff.MianKong:
                case EnumBuff.BiShan:
                case EnumBuff.BiZhaojia:
                case EnumBuff.BiZhong:
                case EnumBuff.BiBao:
                    // Only these five kinds clear IsDebuff; every other kind keeps the default
                    // true.
                    BuffIns.IsDebuff = false;
                    break;

                default:

                    break;
            }

            // Unity's integer Random.Range excludes its upper bound, so ChixuHuihe is 3, 4 or 5.
            BuffIns.ChixuHuihe = UnityEngine.Random.Range(3, 6);

            return BuffIns;
        }
    }

}
