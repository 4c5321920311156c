/*
 * Data for one equipment item. MainShuxing, FujiaSXDIC and Jiazhi are derived from
 * MainShuxingBase, FujiaSXDICOrigin, Pinzhi and Level by EquipFun, which rebuilds them whenever
 * the level changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 装备Item。
    /// </summary>
    public class EquipD 
	{
        public string ZKey = string.Empty;
        public string PICZKey = string.Empty;

        public EnumItemType Type;
        public EnumEquipZL Zhonglei;
        public string Name = string.Empty;
        public string Description = string.Empty;
        public EnumPinzhi Pinzhi = EnumPinzhi.White;
        public int Level;
        public bool IsOn;

        public int MainShuxingBase;
        public int MainShuxing;

        /// <summary>
        /// Holds the unscaled per-type values read from the database; FujiaSXDIC holds the scaled
        /// copy.
        /// </summary>
        public Dictionary<EnumFujiaSX, float> FujiaSXDICOrigin = new Dictionary<EnumFujiaSX, float>();
        public Dictionary<EnumFujiaSX, float> FujiaSXDIC = new Dictionary<EnumFujiaSX, float>();

        public int Jiazhi;

        public EquipD()
		{
		}
	}

}
