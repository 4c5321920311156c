/*
 * Plain data for one skill as built by SkillFun. It has shared identity, quality and progress
 * fields, then groups of stats of which only the group matching Type is filled. FujiaSXDICOrigin
 * keeps the base extra-attribute values, and FujiaSXDIC holds those values multiplied by Level.
 */
using System;
using System.Collections.Generic;

namespace EvlaVia
{
    public class SkillD
    {
        public string ZKey = string.Empty;
        public string Name = string.Empty;
        public string Description = string.Empty;
        public EnumSkillType Type;
        public EnumPinzhi Pinzhi = EnumPinzhi.White;
        public int JieDeng = 1;
        /// <summary>
        /// Default of 10; SkillFun overwrites it based on Pinzhi.
        /// </summary>
        public int NeedXishu = 10;
        public int Level = 1;
        public int EXP = 1;

        //内功：
        public float HutiJilv;
        public float HutiXiaoguo;
        public float JialiJilv;
        public float JialiXiaoguo;
        public float ManaBase;
        public float Qixuebi;

        //轻功：
        public float Sudu;
        public float Shanbi;
        public float Baoji;
        public float QGMingzhong;

        //武功：
        public float Weili;
        public float OriginWeili;
        public float WGMingzhong;

        //附加属性：
        public Dictionary<EnumFujiaSX, float> FujiaSXDICOrigin = new Dictionary<EnumFujiaSX, float>();
        public Dictionary<EnumFujiaSX, float> FujiaSXDIC = new Dictionary<EnumFujiaSX, float>();
        //绝招：
        public List<JuezhaoD> JuezhaoList = new List<JuezhaoD>();

        public string FTXZKey = string.Empty;
        public string YXZKey = string.Empty;
    }
}
