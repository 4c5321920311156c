/*
 * Builds a CailiaoD from a material kind and the key of the record it refers to, through the
 * shared GO instance. A switch on the kind sets a fixed ZKey, Name, Description and Pinzhi. Then,
 * for DiziSuipian and Canye only, the referred record is read from the NPC or Skill table through
 * a fresh SQLiteHelper. Its Pinzhi is stored as ValuePinzhi, and Description is replaced with the
 * piece count for that Pinzhi.
 */
using System;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 合成材料运算，备用。
    /// </summary>
    public class CailiaoFun
    {
        static CailiaoFun()
        {
            // Created once by the static constructor; GO has a private setter, so code outside the
            // class cannot replace it.
            CailiaoFun.GO = new CailiaoFun();
        }

        public CailiaoFun()
        {
        }


        public static CailiaoFun GO
        {
            get;
            private set;
        }



        /// <summary>
        /// 创建材料
        /// </summary>
        /// <returns>The material.</returns>
        public CailiaoD SCCailiaoD(string CoZKey, EnumItemType CoType, int CoCount = 1)
        {
            // Count defaults to 1 and is copied as given, so a zero or negative count passes
            // through unchanged.
            CailiaoD CailiaoIns = new CailiaoD();
            CailiaoIns.Count = CoCount;
            CailiaoIns.Type = CoType;

            switch (CoType)
            {
                case EnumItemType.Book:
                    CailiaoIns.ZKey = "Book";
                    CailiaoIns.Name = "武功秘籍";
                    CailiaoIns.Description = "记录武功的书本，可以直接学习到武功。";
                    CailiaoIns.Pinzhi = EnumPinzhi.Yellow;
                    break;

                case EnumItemType.Canye:
                    CailiaoIns.ZKey = "Canye";
                    CailiaoIns.Name = "武功残页";
                    CailiaoIns.Description = "记录武功书本的残页。合成白色：2，绿色：10，蓝色：30，黄色，50，紫色：80，橙色：120，红色：150";
                    CailiaoIns.Pinzhi = EnumPinzhi.Cyan;
                    break;

                case EnumItemType.Dizi:
                    CailiaoIns.ZKey = "Dizi";
                    CailiaoIns.Name = "弟子传记";
                    CailiaoIns.Description = "记录江湖人物传记，使用获得该人物的追随。";
                    CailiaoIns.Pinzhi = EnumPinzhi.Yellow;
                    break;

                case EnumItemType.DiziSuipian:
                    CailiaoIns.ZKey = "DiziSuipian";
                    CailiaoIns.Name = "弟子传记碎片";
                    CailiaoIns.Description = "合成弟子传记。合成白色：2，绿色：10，蓝色：30，黄色，50，紫色：80，橙色：120，红色：150";
                    CailiaoIns.Pinzhi = EnumPinzhi.Cyan;
                    break;

                // Other kinds leave ZKey, Name and Description empty and Pinzhi White.
                default:

                    break;
            }

            // ValueZKey is set for every kind, but only the two kinds below use it to read the
            // database.
            CailiaoIns.ValueZKey = CoZKey;

            if (CailiaoIns.Type == EnumItemType.DiziSuipian)
            {
                SQLiteHelper SQ = new SQLiteHelper();
                CailiaoIns.ValueName = SQ.QueryString("NPC", "Name", CoZKey);
                // Enum.Parse needs the stored Pinzhi text to be an EnumPinzhi member name; any
                // other text throws, and SQLiteClose below is then not reached.
                EnumPinzhi TmpPinzhi = (EnumPinzhi)System.Enum.Parse(typeof(EnumPinzhi), SQ.QueryString("NPC", "Pinzhi", CoZKey));
                CailiaoIns.ValuePinzhi = TmpPinzhi;
                // Each Pinzhi maps to a fixed count, for example Purple to 80 and Red to 150; a
                // value not listed keeps the description set by the first switch.
                switch (TmpPinzhi)
                {
                    case EnumPinzhi.White:
                        CailiaoIns.Description = "需要2张碎片成功收录人物";
                        break;
                    case EnumPinzhi.Green:
                        CailiaoIns.Description = "需要10张碎片成功收录人物";
                        break;
                    case EnumPinzhi.Cyan:
                        CailiaoIns.Description = "需要30张碎片成功收录人物";
                        break;
                    case EnumPinzhi.Yellow:
                        CailiaoIns.Description = "需要50张碎片成功收录人物";
                        break;
                    case EnumPinzhi.Purple:
                        CailiaoIns.Description = "需要80张碎片成功收录人物";
                        break;
                    case EnumPinzhi.Orange:
                        CailiaoIns.Description = "需要120张碎片成功收录人物";
                        break;
                    case EnumPinzhi.Red:
                        CailiaoIns.Description = "需要150张碎片成功收录人物";
                        break;
                    default:

                        break;
                }
                SQ.SQLiteClose();
            }

            // Follows the same pattern as the fragment branch but reads the Skill table; the two
            // branches cannot both run because Type holds a single value.
            if (CailiaoIns.Type == EnumItemType.Canye)
            {
                SQLiteHelper SQ = new SQLiteHelper();
                CailiaoIns.ValueName = SQ.QueryString("Skill", "Name", CoZKey);
                EnumPinzhi TmpPinzhi = (EnumPinzhi)System.Enum.Parse(typeof(EnumPinzhi), SQ.QueryString("Skill", "Pinzhi", CoZKey));
                CailiaoIns.ValuePinzhi = TmpPinzhi;
                switch (TmpPinzhi)
                {
                    case EnumPinzhi.White:
                        CailiaoIns.Description = "收录藏经阁，需要2张碎片合成秘籍";
                        break;
                    case EnumPinzhi.Green:
                        CailiaoIns.Description = "收录藏经阁，需要10张碎片合成秘籍";
                        break;
                    case EnumPinzhi.Cyan:
                        CailiaoIns.Description = "收录藏经阁，需要30张碎片合成秘籍";
                        break;
                    case EnumPinzhi.Yellow:
                        CailiaoIns.Description = "收录藏经阁，需要50张碎片合成秘籍";
                        break;
                    case EnumPinzhi.Purple:
                        CailiaoIns.Description = "收录藏经阁，需要80张碎片合成秘籍";
                        break;
                    case EnumPinzhi.Orange:
                        CailiaoIns.Description = "收录藏经阁，需要120张碎片合成秘籍";
                        break;
                    case EnumPinzhi.Red:
                        CailiaoIns.Description = "收录藏经阁，需要150张碎片合成秘籍";
                        break;
                    default:

                        break;
                }
                SQ.SQLiteClose();
            }

            return CailiaoIns;
        }


    }

}
