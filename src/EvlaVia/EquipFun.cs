/*
 * Creates and re-levels EquipD items through the shared GO instance. SCEquip reads one Equip row,
 * fills the fixed fields and up to three base Fujia values into FujiaSXDICOrigin, then derives the
 * level-dependent fields. RefreshEquipD sets a given level and AddEquipDLevel raises the level by
 * one, up to 15. Both rebuild the same derived fields from MainShuxingBase and FujiaSXDICOrigin
 * and leave those two untouched. All three methods repeat the same scaling, so any change to it
 * has to be made in each of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 装备运算。
    /// </summary>
    public class EquipFun
    {
        static EquipFun()
        {
            EquipFun.GO = new EquipFun();
        }

        public EquipFun()
        {
        }


        public static EquipFun GO
        {
            get;
            private set;
        }



        /// <summary>
        /// 创建装备
        /// </summary>
        /// <returns>The equip.</returns>
        public EquipD SCEquip(string CoZKey, int CoLevel = 1)
        {
            EquipD EquipIns = new EquipD();
            SQLiteHelper SQ = new SQLiteHelper();
            EquipIns.ZKey = CoZKey;
            EquipIns.Name = SQ.QueryString("Equip", "Name", CoZKey);
            EquipIns.Description = SQ.QueryString("Equip", "Description", CoZKey);
            EquipIns.Pinzhi = (EnumPinzhi)System.Enum.Parse(typeof(EnumPinzhi), SQ.QueryString("Equip", "Pinzhi", CoZKey));
            EquipIns.Type = (EnumItemType)System.Enum.Parse(typeof(EnumItemType), SQ.QueryString("Equip", "Type", CoZKey));
            EquipIns.Zhonglei = (EnumEquipZL)System.Enum.Parse(typeof(EnumEquipZL), SQ.QueryString("Equip", "IconType", CoZKey));
            // PICZKey depends on both Pinzhi and Zhonglei, so those two must be parsed first.
            EquipIns.PICZKey = EvlaVia.ZFun.GO.GetEquipPicZkey(EquipIns.Pinzhi, EquipIns.Zhonglei);
            EquipIns.Level = CoLevel;
            EquipIns.IsOn = false;
            EquipIns.MainShuxingBase = SQ.QueryInt("Equip", "MainShuxing", CoZKey);
            // MainShuxing grows linearly with level: a base of 12 at level 3 gives 36.
            EquipIns.MainShuxing = EquipIns.MainShuxingBase * EquipIns.Level;

            // A Fujia slot whose type column is "None" is skipped; if two slots name the same
            // type, Dictionary.Add throws.
            if (SQ.QueryString("Equip", "Fujia1Type", CoZKey) != "None")
            {
                EquipIns.FujiaSXDICOrigin.Add((EnumFujiaSX)System.Enum.Parse(typeof(EnumFujiaSX), SQ.QueryString("Equip", "Fujia1Type", CoZKey)), SQ.QueryInt("Equip", "Fujia1Value", CoZKey));
            }

            if (SQ.QueryString("Equip", "Fujia2Type", CoZKey) != "None")
            {
                EquipIns.FujiaSXDICOrigin.Add((EnumFujiaSX)System.Enum.Parse(typeof(EnumFujiaSX), SQ.QueryString("Equip", "Fujia2Type", CoZKey)), SQ.QueryInt("Equip", "Fujia2Value", CoZKey));
            }

            if (SQ.QueryString("Equip", "Fujia3Type", CoZKey) != "None")
            {
                EquipIns.FujiaSXDICOrigin.Add((EnumFujiaSX)System.Enum.Parse(typeof(EnumFujiaSX), SQ.QueryString("Equip", "Fujia3Type", CoZKey)), SQ.QueryInt("Equip", "Fujia3Value", CoZKey));
            }

            // TmpRatio steps with level: 1 below level 6, 1.5 for levels 6 to 10, and 3 from level
            // 11 up, except exactly 15, which gets 4.5.
            float TmpRatio = 1;
            if (EquipIns.Level >= 6)
            {
                TmpRatio = 1.5f;
            }

            if (EquipIns.Level >= 11)
            {
                TmpRatio = 3f;
            }

            if (EquipIns.Level == 15)
            {
                TmpRatio = 4.5f;
            }

            foreach (KeyValuePair<EnumFujiaSX, float> KV in EquipIns.FujiaSXDICOrigin)
            {
                // Each value is scaled by both ratio and level: a base of 10 at level 12 gives 10
                // * 3 * 12 = 360, and at level 15 gives 10 * 4.5 * 15 = 675.
                EquipIns.FujiaSXDIC.Add(KV.Key, (KV.Value*TmpRatio)*EquipIns.Level);
            }

            // Integer division makes Jiazhi zero at level 1; if Pinzhi casts to 3, level 5 gives 3
            // * 3 * 2 = 18.
            EquipIns.Jiazhi = (int)EquipIns.Pinzhi * (int)EquipIns.Pinzhi * (EquipIns.Level/2);

            return EquipIns;
        }

        /// <summary>
        /// 重算装备
        /// </summary>
        /// <returns>The equip.</returns>
        public EquipD RefreshEquipD(EquipD CoD, int CoLevel)
        {
            CoD.Level = CoLevel;
            CoD.MainShuxing = CoD.MainShuxingBase * CoLevel;

            // Clearing first lets the loop below use Add without colliding with keys left from the
            // previous level.
            CoD.FujiaSXDIC.Clear();
            float TmpRatio = 1;
            if (CoD.Level >= 6)
            {
                TmpRatio = 1.5f;
            }

            if (CoD.Level >= 11)
            {
                TmpRatio = 3f;
            }

            if (CoD.Level == 15)
            {
                TmpRatio = 4.5f;
            }

            foreach (KeyValuePair<EnumFujiaSX, float> KV in CoD.FujiaSXDICOrigin)
            {
                CoD.FujiaSXDIC.Add(KV.Key, (KV.Value*TmpRatio)*CoD.Level);
            }
            CoD.Jiazhi = (int)CoD.Pinzhi * (int)CoD.Pinzhi * (CoD.Level/2);

            return CoD;
        }

        /// <summary>
        /// 武器装备升级，强化
        /// </summary>
        /// <param name="CoD"></param>
        /// <returns></returns>
        public EquipD AddEquipDLevel(EquipD CoD)
        {
            // Level 15 is the cap here; an item already at or above it is returned unchanged.
            if (CoD.Level >= 15)
            {
                return CoD;
            }
            CoD.Level++;
            CoD.MainShuxing = CoD.MainShuxingBase * CoD.Level;

            CoD.FujiaSXDIC.Clear();
            float TmpRatio = 1;
            if (CoD.Level >= 6)
            {
                TmpRatio = 1.5f;
            }

            if (CoD.Level >= 11)
            {
                TmpRatio = 3f;
            }

            if (CoD.Level == 15)
            {
                TmpRatio = 4.5f;
            }

            foreach (KeyValuePair<EnumFujiaSX, float> KV in CoD.FujiaSXDICOrigin)
            {
                CoD.FujiaSXDIC.Add(KV.Key, (KV.Value * TmpRatio) * CoD.Level);
            }
            CoD.Jiazhi = (int)CoD.Pinzhi * (int)CoD.Pinzhi * (CoD.Level/2);

            return CoD;
        }


    }

}
