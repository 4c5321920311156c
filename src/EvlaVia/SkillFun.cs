/*
 * Builds SkillD objects from the Skill table in SQLite and recomputes the values that depend on
 * level. SCSkillDFromS parses a stored key-and-exp string and passes it to SCSkillD. SCSkillD
 * reads each column by key, derives NeedXishu and Level, fills only the stat group for the skill's
 * type, collects up to three extra attributes and two Juezhao entries, then calls RefreshSkillD.
 * Calling RefreshSkillD after EXP changes rebuilds Level, Weili and the scaled attribute
 * dictionary in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvlaVia
{
    public class SkillFun
    {
        /// <summary>
        /// Expects key^exp; for example, 'K^400' becomes SCSkillD("K", 400). A string without '^'
        /// throws IndexOutOfRangeException, and a non-numeric exp part throws FormatException from
        /// Int32.Parse.
        /// </summary>
        public SkillD SCSkillDFromS(string CoS)
        {
            string[] array = CoS.Split('^');
            return SCSkillD(array[0], Int32.Parse(array[1]));
        }
        /// <summary>
        /// 创造一个技能（构建npc的技能或者二代弟子的技能）
        /// </summary>
        /// <param name="CoZKey">专属key</param>
        /// <param name="CoEXP">技能熟练度经验值</param>
        /// <param name="CoIsNPC">true代表npc</param>
        /// <returns></returns>
        public SkillD SCSkillD(string CoZKey, int CoEXP = 1, bool CoIsNPC = false)
        {
            SkillD nD = new SkillD();
            SQLiteHelper sh = new SQLiteHelper();
            //zkey
            nD.ZKey = CoZKey;
            //name
            nD.Name = sh.QueryString("Skill", "Name", CoZKey);
            //Description
            nD.Description = sh.QueryString("Skill", "Description", CoZKey);
            //pinzhi
            nD.Pinzhi = (EnumPinzhi)Enum.Parse(typeof(EnumPinzhi), sh.QueryString("Skill", "Pinzhi", CoZKey));
            //JieDeng
            nD.JieDeng = sh.QueryInt("Skill", "JieDeng", CoZKey);
            //ExpLevel
            switch (nD.Pinzhi)
            {
                // NeedXishu depends on quality alone, from 0 for White up to 400 for Red. A Pinzhi
                // outside these seven keeps the class default of 10.
                case EnumPinzhi.White:
                    nD.NeedXishu = 0;
                    break;
                case EnumPinzhi.Green:
                    nD.NeedXishu = 10;
                    break;
                case EnumPinzhi.Cyan:
                    nD.NeedXishu = 30;
                    break;
                case EnumPinzhi.Yellow:
                    nD.NeedXishu = 80;
                    break;
                case EnumPinzhi.Purple:
                    nD.NeedXishu = 160;
                    break;
                case EnumPinzhi.Orange:
                    nD.NeedXishu = 270;
                    break;
                case EnumPinzhi.Red:
                    nD.NeedXishu = 400;
                    break;
            }
            nD.EXP = CoEXP;
            // EXP below 1 is raised to 1 before Level is computed.
            if (nD.EXP < 1)
            {
                nD.EXP = 1;
            }
            // Integer division runs before the square root, so Level = floor(sqrt(floor(EXP /
            // (10*pinzhiJi*pinzhiJi)))); e.g. Green (pinzhiJi=2) with EXP 400 gives 400/40 = 10,
            // sqrt 3.16, Level 3.
            int pinzhiJi = ((int)nD.Pinzhi+1);
            nD.Level = (int)Math.Pow(nD.EXP / (10 * pinzhiJi * pinzhiJi), 0.5);
            // NPC skills are fixed at Level 10 whatever their EXP. RefreshSkillD returns early for
            // NPCs, so this value stays.
            if (CoIsNPC)
            {
                nD.Level = 10;
            }
            if (nD.Level < 1)
            {
                nD.Level = 1;
            }
            if (nD.Level > 10)
            {
                nD.Level = 10;
            }
            //type
            nD.Type = (EnumSkillType)Enum.Parse(typeof(EnumSkillType), sh.QueryString("Skill", "Type", CoZKey));
            //内功
            if (nD.Type == EnumSkillType.Neigong)
            {
                nD.HutiJilv = sh.QueryFloat("Skill", "HutiJilv", CoZKey);
                nD.HutiXiaoguo = sh.QueryFloat("Skill", "HutiXiaoguo", CoZKey);
                nD.JialiJilv = sh.QueryFloat("Skill", "JialiJilv", CoZKey);
                nD.JialiXiaoguo = sh.QueryFloat("Skill", "JialiXiaoguo", CoZKey);
                nD.ManaBase = sh.QueryFloat("Skill", "ManaBase", CoZKey);
                nD.Qixuebi = sh.QueryFloat("Skill", "Qixuebi", CoZKey);
            }
            //轻功
            if (nD.Type == EnumSkillType.Qinggong)
            {
                nD.Sudu = sh.QueryFloat("Skill", "Sudu", CoZKey);
                // A stored -99999 becomes 0 for each of the four Qinggong stats; any other value
                // passes through unchanged.
                if (nD.Sudu == -99999)
                {
                    nD.Sudu = 0;
                }
                nD.Shanbi = sh.QueryFloat("Skill", "Shanbi", CoZKey);
                if (nD.Shanbi == -99999)
                {
                    nD.Shanbi = 0;
                }
                nD.Baoji = sh.QueryFloat("Skill", "Baoji", CoZKey);
                if (nD.Baoji == -99999)
                {
                    nD.Baoji = 0;
                }
                nD.QGMingzhong = sh.QueryFloat("Skill", "QGMingzhong", CoZKey);
                if (nD.QGMingzhong == -99999)
                {
                    nD.QGMingzhong = 0;
                }
            }
            //武功
            if (nD.Type == EnumSkillType.Andu || nD.Type == EnumSkillType.Quanzhang || nD.Type == EnumSkillType.Jian || nD.Type == EnumSkillType.Bingqi || nD.Type == EnumSkillType.Zhitui)
            {
                nD.OriginWeili = sh.QueryFloat("Skill", "Weili", CoZKey);
                // Weili scales linearly with Level: OriginWeili 50 gives 15 at Level 3 and the
                // full 50 at Level 10.
                nD.Weili = nD.Level / 10f * nD.OriginWeili;
                nD.WGMingzhong = sh.QueryFloat("Skill", "WGMingzhong", CoZKey);
            }
            //附加属性
            if (sh.QueryString("Skill", "Fujia1Type", CoZKey) != "None")
            {
                // Each slot whose type column is not 'None' adds one entry. If two slots name the
                // same type, Dictionary.Add throws ArgumentException.
                nD.FujiaSXDICOrigin.Add((EnumFujiaSX)Enum.Parse(typeof(EnumFujiaSX), sh.QueryString("Skill", "Fujia1Type", CoZKey)), sh.QueryInt("Skill", "Fujia1Value", CoZKey));
            }
            if (sh.QueryString("Skill", "Fujia2Type", CoZKey) != "None")
            {
                nD.FujiaSXDICOrigin.Add((EnumFujiaSX)Enum.Parse(typeof(EnumFujiaSX), sh.QueryString("Skill", "Fujia2Type", CoZKey)), sh.QueryInt("Skill", "Fujia2Value", CoZKey));
            }
            if (sh.QueryString("Skill", "Fujia3Type", CoZKey) != "None")
            {
                nD.FujiaSXDICOrigin.Add((EnumFujiaSX)Enum.Parse(typeof(EnumFujiaSX), sh.QueryString("Skill", "Fujia3Type", CoZKey)), sh.QueryInt("Skill", "Fujia3Value", CoZKey));
            }
            // Scaled copy of the base values: a value of 4 at Level 3 is stored as 12.
            foreach (KeyValuePair<EnumFujiaSX, float> v in nD.FujiaSXDICOrigin)
            {
                nD.FujiaSXDIC.Add(v.Key, v.Value * nD.Level);
            }
            //绝招
            if (sh.QueryString("Skill", "Juezhao1", CoZKey) != "None")
            {
                // Each Juezhao is built with this skill's Pinzhi; a column holding 'None' is
                // skipped.
                nD.JuezhaoList.Add(JuezhaoFun.GO.SCJuezhaoD(sh.QueryString("Skill", "Juezhao1", CoZKey), nD.Pinzhi));
            }
            if (sh.QueryString("Skill", "Juezhao2", CoZKey) != "None")
            {
                nD.JuezhaoList.Add(JuezhaoFun.GO.SCJuezhaoD(sh.QueryString("Skill", "Juezhao2", CoZKey), nD.Pinzhi));
            }
            //其他
            nD.FTXZKey = string.Empty;
            nD.YXZKey = string.Empty;
            // For non-NPC skills this recomputes Level, Weili and FujiaSXDIC from the same EXP and
            // base values; for NPCs it returns at once and keeps Level 10.
            RefreshSkillD(nD, CoIsNPC);
            return nD;
        }
        /// <summary>
        /// Uses the same square-root formula as SCSkillD to get Level, clamped to 1..10, then
        /// rebuilds Weili for weapon types and FujiaSXDIC. It changes the given object in place and
        /// returns that same object. With CoIsNPC true nothing changes.
        /// </summary>
        public SkillD RefreshSkillD(SkillD CoD, bool CoIsNPC = false)
        {
            if (CoIsNPC)
            {
                return CoD;
            }
            int pinzhiJi = ((int)CoD.Pinzhi+1);
            // Level is derived here before EXP is raised to 1 below; EXP 0 still gives Level 1
            // because of the clamp.
            CoD.Level = (int)Math.Pow(CoD.EXP / (10 * pinzhiJi * pinzhiJi), 0.5);
            if (CoD.Level < 1)
            {
                CoD.Level = 1;
            }
            if (CoD.Level > 10)
            {
                CoD.Level = 10;
            }
            if (CoD.EXP < 1)
            {
                CoD.EXP = 1;
            }
            // Cleared before refilling, so repeated calls do not cause duplicate-key errors in
            // Add.
            CoD.FujiaSXDIC.Clear();
            if (CoD.Type == EnumSkillType.Andu || CoD.Type == EnumSkillType.Quanzhang || CoD.Type == EnumSkillType.Jian || CoD.Type == EnumSkillType.Bingqi || CoD.Type == EnumSkillType.Zhitui)
            {
                CoD.Weili = CoD.Level / 10f * CoD.OriginWeili;
            }
            foreach (KeyValuePair<EnumFujiaSX, float> v in CoD.FujiaSXDICOrigin)
            {
                CoD.FujiaSXDIC.Add(v.Key, v.Value * CoD.Level);
            }
            return CoD;
        }
        #region unity
        /// <summary>
        /// A single shared instance created by the static constructor. SkillFun has no instance
        /// fields, so sharing it carries no state between calls.
        /// </summary>
        public static SkillFun GO { get; private set; }
        static SkillFun()
        {
            GO = new SkillFun();
        }
        #endregion
    }
}
