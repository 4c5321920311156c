/*
 * Builds an NPCMenpaiD from the NPCMenpai row whose key is the enum member's name, through the
 * shared GO instance. List columns are pipe-separated strings that are split and cleared of empty
 * pieces. Member keys become RenD through RenFun, treasure keys become level-1 EquipD through
 * EquipFun, and the Zuhe columns become integers.
 */
using System;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 门派工具
    /// </summary>
    public class NPCMenpaiFun
    {
        static NPCMenpaiFun()
        {
            NPCMenpaiFun.GO = new NPCMenpaiFun();
        }

        public NPCMenpaiFun()
        {
        }


        public static NPCMenpaiFun GO
        {
            get;
            private set;
        }

        /// <summary>
        /// 创建门派
        /// </summary>
        /// <returns>The sect.</returns>
        public NPCMenpaiD SCNPCMenpai(EnumNPCMenpai CoMenpai)
        {
            NPCMenpaiD MenpaiIns = new NPCMenpaiD();
            SQLiteHelper SQ = new SQLiteHelper();
            // The enum member's name doubles as the table key, so renaming a member requires
            // renaming its row key as well.
            MenpaiIns.ZKey = CoMenpai.ToString();
            MenpaiIns.Menpai = CoMenpai;
            string TmpZKey = MenpaiIns.ZKey;
            MenpaiIns.Name = SQ.QueryString("NPCMenpai", "Name", TmpZKey);
            MenpaiIns.Description = SQ.QueryString("NPCMenpai", "Description", TmpZKey);
            MenpaiIns.Level = SQ.QueryInt("NPCMenpai", "Level", TmpZKey);
            MenpaiIns.Shane = SQ.QueryInt("NPCMenpai", "Shane", TmpZKey);

            // Empty pieces are skipped, so "a||b|" yields two members.
            string[] TmpSA = SQ.QueryString("NPCMenpai", "DiziList", TmpZKey).Split('|');
            for (int i = 0; i < TmpSA.Length; i++)
            {
                if (TmpSA[i].Length > 0)
                {
                    MenpaiIns.DiziList.Add(RenFun.GO.SCNPCRenD(TmpSA[i]));
                }
            }

            // The first member becomes Zhangmen, so DiziList needs at least one key, or this
            // indexing throws.
            MenpaiIns.Zhangmen = MenpaiIns.DiziList[0];
            // ZuheZhanglao gets one position per member, capped at 0 to 5: three members give 0,
            // 1, 2, and ten members give 0 to 5.
            for (int i = 0; i < MenpaiIns.DiziList.Count; i++)
            {
                if (i < 6)
                {
                    MenpaiIns.ZuheZhanglao.Add(i);
                }
            }



            TmpSA = SQ.QueryString("NPCMenpai", "ZuheJingying", TmpZKey).Split('|');
            for (int i = 0; i < TmpSA.Length; i++)
            {
                if (TmpSA[i].Length > 0)
                {
                    // Int32.Parse throws on any piece that is not an integer.
                    MenpaiIns.ZuheJingying.Add(System.Int32.Parse(TmpSA[i]));
                }
            }

            TmpSA = SQ.QueryString("NPCMenpai", "ZuheDizi", TmpZKey).Split('|');
            for (int i = 0; i < TmpSA.Length; i++)
            {
                if (TmpSA[i].Length > 0)
                {
                    MenpaiIns.ZuheDizi.Add(System.Int32.Parse(TmpSA[i]));
                }
            }

            string[] TmpBWA = SQ.QueryString("NPCMenpai", "BaowuList", TmpZKey).Split('|');
            if (TmpBWA.Length > 0)
            {
                for (int i = 0; i < TmpBWA.Length; i++)
                {
                    if (TmpBWA[i].Length > 0)
                    {
                        // Each treasure is built at level 1 by SCEquip, which reads its own Equip
                        // row.
                        MenpaiIns.BaowuList.Add(EquipFun.GO.SCEquip(TmpBWA[i], 1));
                    }
                }
            }

            MenpaiIns.DiduiZKey = SQ.QueryString("NPCMenpai", "DiduiZKey", TmpZKey);
            MenpaiIns.JHLevel = SQ.QueryInt("NPCMenpai", "JHLevel", TmpZKey);
            MenpaiIns.JHShaneUp = SQ.QueryInt("NPCMenpai", "JHShaneUp", TmpZKey);
            MenpaiIns.JHShaneDown = SQ.QueryInt("NPCMenpai", "JHShaneDown", TmpZKey);
            MenpaiIns.JHBaowu = SQ.QueryInt("NPCMenpai", "JHBaowu", TmpZKey);

            return MenpaiIns;
        }

    }

}
