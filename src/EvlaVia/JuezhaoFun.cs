/*
 * Builds a JuezhaoD from one row of the Juezhao table and a Pinzhi given by the caller, through
 * the shared GO instance. Type is parsed before the rest because it decides both LengqueHuihe and
 * the Description template. The Buff and DeBuff columns are turned into BuffD objects through
 * BuffFun before Description is built, because two of the templates embed their names.
 */
using System;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    public class JuezhaoFun
    {
        static JuezhaoFun()
        {
            JuezhaoFun.GO = new JuezhaoFun();
        }

        public JuezhaoFun()
        {
        }


        public static JuezhaoFun GO
        {
            get;
            private set;
        }



        /// <summary>
        /// 创建绝招
        /// </summary>
        /// <returns></returns>
        public JuezhaoD SCJuezhaoD(string CoZKey, EnumPinzhi CoPinzhi)
        {
            JuezhaoD JuezhaoIns = new JuezhaoD();
            SQLiteHelper SQ = new SQLiteHelper();
            JuezhaoIns.ZKey = CoZKey;
            JuezhaoIns.Name = SQ.QueryString("Juezhao", "Name", CoZKey);
            // ManaBi comes from the Pinzhi argument, not from the database: a Pinzhi that casts to
            // 4 gives 12.
            JuezhaoIns.ManaBi = (int)CoPinzhi * 3;
            JuezhaoIns.IsQuanti = SQ.QueryBoolInt("Juezhao", "IsQuanti", CoZKey);
            // Enum.Parse throws if the Type text is not an EnumJuezhaoType name.
            JuezhaoIns.Type = (EnumJuezhaoType)System.Enum.Parse(typeof(EnumJuezhaoType), SQ.QueryString("Juezhao", "Type", CoZKey));
            JuezhaoIns.ChatMS = SQ.QueryString("Juezhao", "ChatMS", CoZKey);

            // Cooldowns by type: AddDamage 3, BUFF and DEBUFF 9, Duoci, HPBi and ManaBi 4, HuifuHP
            // and HuifuMana 6; any other type keeps the default 8.
            switch (JuezhaoIns.Type)
            {
                case EnumJuezhaoType.AddDamage:
                    JuezhaoIns.LengqueHuihe = 3;
                    break;
                case EnumJuezhaoType.BUFF:
                    JuezhaoIns.LengqueHuihe = 9;
                    break;
                case EnumJuezhaoType.DEBUFF:
                    JuezhaoIns.LengqueHuihe = 9;
                    break;
                case EnumJuezhaoType.Duoci:
                    JuezhaoIns.LengqueHuihe = 4;
                    break;
                case EnumJuezhaoType.HPBi:
                    JuezhaoIns.LengqueHuihe = 4;
                    break;
                case EnumJuezhaoType.ManaBi:
                    JuezhaoIns.LengqueHuihe = 4;
                    break;
                case EnumJuezhaoType.HuifuHP:
                    JuezhaoIns.LengqueHuihe = 6;
                    break;
                case EnumJuezhaoType.HuifuMana:
                    JuezhaoIns.LengqueHuihe = 6;
                    break;
            }

            JuezhaoIns.Shuxing = SQ.QueryFloat("Juezhao", "Shuxing", CoZKey);
            // A column value of "None" keeps the blank BuffD from JuezhaoD; any other value gets a
            // new buff from SCBuffD, with a random length of 3 to 5.
            if (SQ.QueryString("Juezhao", "Buff", CoZKey) != "None")
            {
                JuezhaoIns.Buff = BuffFun.GO.SCBuffD((EnumBuff)System.Enum.Parse(typeof(EnumBuff), SQ.QueryString("Juezhao", "Buff", CoZKey)));
            }

            if (SQ.QueryString("Juezhao", "DeBuff", CoZKey) != "None")
            {
                JuezhaoIns.DeBuff = BuffFun.GO.SCBuffD((EnumBuff)System.Enum.Parse(typeof(EnumBuff), SQ.QueryString("Juezhao", "DeBuff", CoZKey)));
            }

            // Shuxing is concatenated with default float formatting, so 0.2 appears as 0.2; types
            // not listed here leave Description empty.
            switch (JuezhaoIns.Type)
            {
                case EnumJuezhaoType.AddDamage:
                    JuezhaoIns.Description = "一次性附加"+JuezhaoIns.Shuxing+"的伤害";
                    break;
                case EnumJuezhaoType.BUFF:
                    JuezhaoIns.Description = "给自身附加" + JuezhaoIns.Buff.Name + "状态";
                    break;
                case EnumJuezhaoType.DEBUFF:
                    // BUFF reads Buff and DEBUFF reads DeBuff, so each template relies on its
                    // matching column.
                    JuezhaoIns.Description = "给敌人附加" + JuezhaoIns.DeBuff.Name + "状态";
                    break;
                case EnumJuezhaoType.Duoci:
                    JuezhaoIns.Description = "瞬间出招" + JuezhaoIns.Shuxing + "次";
                    break;
                case EnumJuezhaoType.HPBi:
                    JuezhaoIns.Description = "攻击附加自身最大气血" + JuezhaoIns.Shuxing + "的伤害";
                    break;
                case EnumJuezhaoType.ManaBi:
                    JuezhaoIns.Description = "攻击附加自身最大内力" + JuezhaoIns.Shuxing + "的伤害";
                    break;
                case EnumJuezhaoType.HuifuHP:
                    JuezhaoIns.Description = "恢复最大气血" + JuezhaoIns.Shuxing + "的血量";
                    break;
                case EnumJuezhaoType.HuifuMana:
                    JuezhaoIns.Description = "恢复最大内力" + JuezhaoIns.Shuxing + "的内力";
                    break;
            }



            return JuezhaoIns;
        }
    }

}
