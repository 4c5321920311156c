/*
 * Holds game state that is shared across the whole process, as static fields any script can read
 * or write without an instance. The fields cover resource folder prefixes, server and version
 * strings, login identity, currencies, sect data, battle and other flags, ranking lists and
 * settings. Nothing here checks or saves values, so what a field holds at any moment depends on
 * whichever code set it last. Collections start empty rather than null, so callers can add to them
 * directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvlaVia
{
    public class LinS
    {
        /// <summary>
        /// Folder prefixes meant to be joined with an asset name. Each one ends in a slash, so
        /// plain concatenation gives a path.
        /// </summary>
        public static readonly string RenIcon = "JiaosePIC/";
        public static readonly string RenMoxing = "JiaosePrefabs/";
        public static readonly string WupinIcon = "WupinIcon/"; 
        public static readonly string JiesuanBGRenIcon = "NpcBanshen/";
        public static readonly string FightFTX = "FTX/Fight/";

        //更新服信息：
        public static readonly string IPDizhi = "203.0.113.10:9005";
        /// <summary>
        /// VBanben matches the text after the '|' separator in VZkey, so changing the version means
        /// editing both.
        /// </summary>
        public static readonly string VZkey = "VERSION_KEY_PLACEHOLDER|V0.811";
        public static readonly string VBanben = "V0.811";

        /// <summary>
        /// Starts at -1 until something assigns a user id.
        /// </summary>
        public static int UserId = -1;
        public static string LoadSceneString = string.Empty;
        public static string NowSceneString = string.Empty;

        public static string AndroidID = string.Empty;
        public static string Passport = string.Empty;
        public static string Password = string.Empty;

        public static bool IsSqliteOK = false;

        public static int Tongqian = 0;
        public static int Yinpiao = 0;
        public static int Yuanbao = 0;
        public static int Yingxiongling = 0;
        public static int Yueli = 0;
        public static int Zhuanshi = 0;
        public static int Lingjing = 0;
        public static int YBZhaomuNum = 0;

        /// <summary>
        /// Keyed by EnumNPCMenpai. A key that has no entry makes the indexer throw
        /// KeyNotFoundException, so readers need TryGetValue or ContainsKey.
        /// </summary>
        public static Dictionary<EnumNPCMenpai, int> HaoganDic = new Dictionary<EnumNPCMenpai, int>();

        public static List<EquipD> EquipList = new List<EquipD>();
        public static List<RenD> DiziList = new List<RenD>();
        public static Dictionary<EnumHuihe, int> HuiheDic = new Dictionary<EnumHuihe, int>();
        public static int MeiriHuihe = 0;
        public static string MenpaiName = string.Empty;
        public static int MenpaiEXP = 0;
        public static int MenpaiLevel = 0;
        public static int MenpaiShane = 0;
        public static int Yanjiudian = 0;
        public static int Tiekuang = 0;
        public static int Pige = 0;
        public static Dictionary<EnumJianzhu, int> JianzhuLevelDic = new Dictionary<EnumJianzhu, int>();
        public static List<string> ZhiwuList = new List<string>();
        public static List<int> TequanList = new List<int>();
        public static List<TupleSP<RenD, int>> YingxiongpList = new List<TupleSP<RenD, int>>();
        public static List<TupleSP<SkillD, int>> CangjinggeList = new List<TupleSP<SkillD, int>>();
        public static List<string> HaveXingdongL = new List<string>();
        public static bool IsDengluDataOK = false;
        /// <summary>
        /// These three timestamps start ten minutes before the static fields are initialized, so
        /// they already lie in the past when first read.
        /// </summary>
        public static DateTime PLFenjieWhite = System.DateTime.Now.AddMinutes(-10);
        public static DateTime PLFenjieGreen = System.DateTime.Now.AddMinutes(-10);
        public static DateTime PLFenjieCyan = System.DateTime.Now.AddMinutes(-10);
        public static string DiziToString = string.Empty;
        public static SkillD DiziToSkillD = new SkillD();
        public static EnumZhiwu DiziToZhiwu = EnumZhiwu.None;
        public static RenD InJHDiziD = new RenD();

        public static int HuiheJHCount = 0;
        public static bool IsInJianghu = false;
        public static bool IsZhanqianJCOK = false;
        public static List<RenD> ChuzhanDiziList = new List<RenD>();
        /// <summary>
        /// FightInfo is created once here and shared by reference, so a change to one of its fields
        /// is seen by every reader; the same holds for XYXInfo below.
        /// </summary>
        public static FightInfo FightInfo = new FightInfo();
        public static bool IsInFight = false;
        public static bool IsJishaFight = false;

        public static string XYXScore = "Nozuobi0";
        public static bool IsInXYX = false;
        public static int XYXNandu = 5;
        public static XYXInfo XYXInfo = new XYXInfo();
        public static List<EnumNPCMenpai> HaveYaobaowuList = new List<EnumNPCMenpai>();
        public static EnumNPCMenpai ShiliTask = EnumNPCMenpai.None;
        public static int FBPilaoI = 0;
        public static List<string> ZhuxianOKList = new List<string>();

        public static List<LunjianD> LunjianListD = new List<LunjianD>();
        public static int DWFen = 0;
        public static int TZCishu = 0;
        public static bool IsInLJChat = false;
        public static DateTime LJChatTime = System.DateTime.Now;
        public static int JHLInt = 1;

        public static int QiriQiandaoInt = 0;
        public static int QiriQiandaoDay = 0;
        public static int DengluDay = 0;
        public static List<PaihangD> PHExpList = new List<PaihangD>();
        public static List<PaihangD> PHLunjianList = new List<PaihangD>();

        public static int NewbieI = 1;
        public static List<ZhuxianD> ZhuxianList = new List<ZhuxianD>();
        public static List<int> MeiriI = new List<int>();
        public static List<int> MeiriLQ = new List<int>();


        public static bool IsJustEnterBG = true;
        public static bool IsZhiyinXFOpen = true;
        public static EnumMubiao JQMubiao = EnumMubiao.Jichu;
        public static int JQWanchengdu = 0;
        /// <summary>
        /// Global battle speed multiplier. OnFightRen sets animator speed to it and divides its HP
        /// tween time by it, so a value of 2 doubles animation speed and halves the HP animation
        /// time.
        /// </summary>
        public static float FightSudu = 1f;
    }
}
