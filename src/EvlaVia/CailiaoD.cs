/*
 * Plain data for one material stack: its own kind, name and Pinzhi, plus the ValueZKey, ValueName
 * and ValuePinzhi of the record it refers to, which CailiaoFun fills.
 */
using System;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 合成材料，备用。
    /// </summary>
    public class CailiaoD
    {
        public string ZKey = string.Empty;
        public int Count = 1;
        public EnumItemType Type;
        public string Name = string.Empty;
        public string Description = string.Empty;
        public EnumPinzhi Pinzhi = EnumPinzhi.White;
        public string ValueZKey = string.Empty;
        public string ValueName = string.Empty;
        public EnumPinzhi ValuePinzhi = EnumPinzhi.White;

        public CailiaoD()
        {
        }
    }
}
