/*
 * Holds one buff's state; Tick counts DangqianHuihe up and sets IsFinished once it reaches
 * ChixuHuihe.
 */
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// Buff，状态。
    /// </summary>
    public class BuffD
    {
        public string ZKey;
        public string Name;
        public EnumBuff Buff;
        public int ChixuHuihe;
        public int DangqianHuihe;
        public bool IsFinished;
        public bool IsDebuff=true;

        public BuffD()
        {
        }

        /// <summary>
        /// 推进一回合
        /// </summary>
        public void Tick()
        {
            this.DangqianHuihe++;
            // With ChixuHuihe 3, the third Tick sets IsFinished; a BuffD left at ChixuHuihe 0
            // finishes on its first Tick.
            if (this.DangqianHuihe >= this.ChixuHuihe)
            {
                this.IsFinished = true;
            }
        }
    }
}
