/*
 * Data for one NPCMenpai built by NPCMenpaiFun. DiziList holds the RenD members, with Zhangmen set
 * to the first of them. ZuheZhanglao holds positions in DiziList, while the other Zuhe lists hold
 * integers read from the row. BaowuList holds EquipD items built at level 1.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 门派数据
    /// </summary>
    public class NPCMenpaiD
    {
        public string ZKey;
        public EnumNPCMenpai Menpai = EnumNPCMenpai.None;
        public string Name = string.Empty;
        public string Description = string.Empty;
        public int Level = 1;
        public int Shane;
        public List<RenD> DiziList = new List<RenD>();
        public RenD Zhangmen = new RenD();

        public List<int> ZuheZhanglao = new List<int>();
        public List<int> ZuheJingying = new List<int>();
        public List<int> ZuheDizi = new List<int>();

        public List<EquipD> BaowuList = new List<EquipD>();

        public string DiduiZKey = string.Empty;

        public int JHLevel;
        public int JHShaneUp;
        public int JHShaneDown;
        public int JHBaowu;

        public NPCMenpaiD()
        {
        }
    }
}
