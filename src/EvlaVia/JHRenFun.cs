/*
 * Builds a JHRenD from one row of the JHRen table, through the shared GO instance. SCNPCRenD
 * parses Shenfen first, because both the Gongneng list and the extra columns it reads depend on
 * it. The helper is closed only after every column has been read.
 */
using System;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 江湖人工具
    /// </summary>
    public class JHRenFun
    {
        static JHRenFun()
        {
            JHRenFun.GO = new JHRenFun();
        }

        public JHRenFun()
        {
        }


        public static JHRenFun GO
        {
            get;
            private set;
        }

        /// <summary>
        /// 创建NPC
        /// </summary>
        /// <returns>The character.</returns>
        public JHRenD SCNPCRenD(string CoZKey)
        {
            JHRenD JH = new JHRenD();
            JH.ZKey = CoZKey;
            SQLiteHelper SQ = new SQLiteHelper();

            // Enum.Parse throws on text that is not an EnumJHShenfen name, and SQLiteClose is then
            // not reached.
            JH.Shenfen = (EnumJHShenfen)System.Enum.Parse(typeof(EnumJHShenfen), SQ.QueryString("JHRen", "Shenfen", CoZKey));
            // This flag gates both the HanhuaS read and the Hanhua entry, so HanhuaS stays empty
            // when the flag is false.
            JH.IsHaveHanhua = SQ.QueryBoolInt("JHRen", "IsHaveHanhua", CoZKey);
            if (JH.IsHaveHanhua)
            {
                // The text comes from the column named Huanhua, not Hanhua.
                JH.HanhuaS = SQ.QueryString("JHRen", "Huanhua", CoZKey);
            }
            JH.DuihuaS = SQ.QueryString("JHRen", "Duihua", CoZKey);

            if (JH.IsHaveHanhua)
            {
                JH.Gongneng.Add(EnumJHRenGN.Hanhua);
            }
            // Duihua is added for every Shenfen, after Hanhua when that is present, so it is first
            // or second in Gongneng.
            JH.Gongneng.Add(EnumJHRenGN.Duihua);
            switch (JH.Shenfen)
            {
                // MPDizi, MPZhangmen, SLDizi and SLZhangmen are the only cases that read Menpai
                // and HaoganI; Enum.Parse throws if the Menpai text is not an EnumNPCMenpai name.
                case EnumJHShenfen.MPDizi:
                    JH.Gongneng.Add(EnumJHRenGN.Qingjiao);
                    JH.Gongneng.Add(EnumJHRenGN.Touxue);
                    JH.Menpai = (EnumNPCMenpai)System.Enum.Parse(typeof(EnumNPCMenpai), SQ.QueryString("JHRen", "Menpai", CoZKey));
                    JH.HaoganI = SQ.QueryInt("JHRen", "HaoganI", CoZKey);
                    break;

                case EnumJHShenfen.MPZhangmen:
                    JH.Gongneng.Add(EnumJHRenGN.Qingjiao);
                    JH.Gongneng.Add(EnumJHRenGN.Touxue);
                    JH.Gongneng.Add(EnumJHRenGN.Songli);
                    JH.Gongneng.Add(EnumJHRenGN.Lueduo);
                    JH.Gongneng.Add(EnumJHRenGN.Tiguan);
                    JH.Gongneng.Add(EnumJHRenGN.YaoBaowu);
                    JH.Menpai = (EnumNPCMenpai)System.Enum.Parse(typeof(EnumNPCMenpai), SQ.QueryString("JHRen", "Menpai", CoZKey));
                    JH.HaoganI = SQ.QueryInt("JHRen", "HaoganI", CoZKey);
                    break;

                case EnumJHShenfen.SLDizi:
                    JH.Gongneng.Add(EnumJHRenGN.Qingjiao);
                    JH.Menpai = (EnumNPCMenpai)System.Enum.Parse(typeof(EnumNPCMenpai), SQ.QueryString("JHRen", "Menpai", CoZKey));
                    JH.HaoganI = SQ.QueryInt("JHRen", "HaoganI", CoZKey);
                    break;

                case EnumJHShenfen.SLZhangmen:
                    JH.Gongneng.Add(EnumJHRenGN.Qingjiao);
                    JH.Gongneng.Add(EnumJHRenGN.Task);
                    JH.Gongneng.Add(EnumJHRenGN.YaoBaowu);
                    JH.Menpai = (EnumNPCMenpai)System.Enum.Parse(typeof(EnumNPCMenpai), SQ.QueryString("JHRen", "Menpai", CoZKey));
                    JH.HaoganI = SQ.QueryInt("JHRen", "HaoganI", CoZKey);
                    break;

                // Yeguai and YeBoss share one case and add only Jisha.
                case EnumJHShenfen.Yeguai:
                case EnumJHShenfen.YeBoss:
                    JH.Gongneng.Add(EnumJHRenGN.Jisha);
                    break;

                case EnumJHShenfen.ZhuxianRen:
                    JH.Gongneng.Add(EnumJHRenGN.Zhuxian);
                    break;

                // Any other Shenfen, Putong included, keeps just Duihua and the optional Hanhua.
                default:

                    break;
            }

            // ZhuxianZKey is read for every Shenfen, not only for ZhuxianRen.
            JH.ZhuxianZKey = SQ.QueryString("JHRen", "ZhuxianZKey", CoZKey);

            // PTName and PTDes are filled only for the Putong role.
            if (JH.Shenfen == EnumJHShenfen.Putong)
            {
                JH.PTName = SQ.QueryString("JHRen", "PTName", CoZKey);
                JH.PTDes = SQ.QueryString("JHRen", "PTDes", CoZKey);
            }

            SQ.SQLiteClose();

            return JH;
        }

    }

}
