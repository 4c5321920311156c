/*
 * Data for one character, used in FightInfo sides and NPCMenpaiD member lists. It holds identity
 * and role flags, HP and Mana pools, Xishu values, Tianfu, Pinzhi and level, XueDic, a set of
 * float combat stats, the full SkillList with the equipped skill slots, and weapon and armor
 * slots. It holds no logic, and its SkillD, EquipD and TianfuD fields start as blank objects, so
 * they are non-null on a fresh RenD.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


namespace EvlaVia
{
    /// <summary>
    /// 人物D。
    /// </summary>
    public class RenD
    {
        /// <summary>
        /// 人物类型
        /// </summary>
        public bool IsPlayer;
        public string ZKey;
        public string MoxingZKey = string.Empty;
        public string PICZKey = string.Empty;
        public string Name = string.Empty;
        public string Description = string.Empty;
        public bool IsPlayerDizi;
        public bool IsNPC;
        public bool IsBoss;
        public EnumPinzhi NPCMPNeedPinzhi ;
        /// <summary>
        /// NPCMPHaogan defaults to 1, while NPCMPNeedPinzhi defaults to the enum's zero value.
        /// </summary>
        public int NPCMPHaogan=1;

        /// <summary>
        /// 属性
        /// </summary>
        public int HP;
        /// <summary>
        /// Current and maximum values are separate fields, and nothing here keeps HP within MaxHP
        /// or Mana within MaxMana.
        /// </summary>
        public int MaxHP;    
        public int Mana;
        public int MaxMana;
        public int ManaUP;
        public int ManaXiulian;

        public int XishuGao;
        public int XishuDi;
        public EnumXishuType XishuType = EnumXishuType.None;

        /// <summary>
        /// 天赋
        /// </summary>
        public TianfuD Tianfu = new TianfuD();

        public EnumPinzhi Pinzhi = EnumPinzhi.White;
        public int Zhuanshi;
        public bool IsMan = true;
        public int ZiZhi = 1;

        public int Level = 1;
        public int EXP = 1;
        public int SkillLimit = 1;

        /// <summary>
        /// 战力
        /// </summary>
        public int Zhanli = 1;

        /// <summary>
        /// 经脉
        /// </summary>
        public Dictionary<EnumXue, int> XueDic = new Dictionary<EnumXue, int>();

        /// <summary>
        /// 内心修养
        /// </summary>
        public int NeigongJie = 1;
        public int QinggongJie = 1;

        public float Mingzhong;
        public float Zhaojia;
        public float Shanbi;
        public float Sudu;
        public float Baoji;
        public float Yubao;
        public float Mianshang;
        public float HutiJilv;
        public float HutiXiaoguo;
        public float JialiJilv;
        public float JialiXiaoguo;


        /// <summary>
        /// The ZB slots below are SkillD references of their own, not indexes into SkillList.
        /// </summary>
        public List<SkillD> SkillList = new List<SkillD>();
        //装备CD
        public SkillD ZBNeigong = new SkillD();
        public SkillD ZBQinggong = new SkillD();
        public SkillD ZBTeji = new SkillD();
        public SkillD ZBWuqi = new SkillD();
        public SkillD ZBKongshou = new SkillD();
        public EquipD ZBWeapon = new EquipD();
        public EquipD ZBArmor = new EquipD();

        //xishu，招式威力
        public int XishuQuanzhang=10;
        public int XishuZhitui=10;
        public int XishuJian =10;
        public int XishuBingqi=10;
        public int XishuAndu=10;
    }
}
