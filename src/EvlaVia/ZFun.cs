/*
 * Shared helpers for the game's screens. Fixed tables turn enum values into colours and display
 * names, and small formulas give levels, costs and thresholds; integers also become Chinese
 * numerals and calendar dates. Some lookups instead open an SQLiteHelper, read one column of the
 * NPCMenpai row named after the enum member, and close it again within the same call. The
 * collection helpers read and change lists kept on LinS, and a count of -1 marks an entry as fully
 * collected. ZFun keeps no instance state, so callers share the single instance in GO.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvlaVia
{
    /// <summary>
    /// 通用工具：枚举的颜色与名称、等级与消耗公式、随机名字、英雄谱与藏经阁计数。
    /// </summary>
    public class ZFun
    {
        /// <summary>
        /// Digit characters are indexed by digit value, and place units by power of ten (0 = ones,
        /// 3 = thousands); WanNei and the date code index both.
        /// </summary>
        private static readonly string[] _shuzi = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
        private static readonly string[] _danwei = { "", "十", "百", "千" };
        /// <summary>
        /// Surnames and sect suffixes can be one or two characters and the other parts two, so
        /// generated names run three or four characters.
        /// </summary>
        private static readonly string[] _xingshi = { "李", "王", "张", "刘", "陈", "杨", "赵", "黄", "周", "吴", "徐", "孙", "胡", "朱", "高", "林", "郭", "萧", "沈", "叶", "欧阳", "慕容", "司马", "上官" };
        private static readonly string[] _nanMing = { "云飞", "逸风", "啸天", "长风", "子昂", "青山", "剑鸣", "浩然", "天行", "明远", "少卿", "承志", "怀远", "铁心", "一鸣", "千帆" };
        private static readonly string[] _nvMing = { "婉儿", "若雪", "灵芝", "紫嫣", "清影", "月华", "素心", "雨晴", "梦瑶", "采薇", "冰清", "香凝", "秋水", "小蝶", "红绡", "语嫣" };
        private static readonly string[] _menpaiQian = { "青云", "天罡", "紫霞", "玄机", "逍遥", "凌霄", "飞鹰", "铁剑", "归元", "太乙", "烈阳", "寒梅", "沧浪", "听雨", "落霞", "七星" };
        private static readonly string[] _menpaiHou = { "门", "派", "宗", "帮", "阁", "庄", "宫", "堂", "教", "山庄" };
        // 江湖录25位挑战者，品质依次上升（每五位一档：白、绿、黄、紫、橙）
        private static readonly string[] _jhlKeys = {
            "WDaotong", "WXiaohunh", "WLuorenj", "WHongrenx", "WJianhudz",
            "GQuanzhendz", "GYinleizi", "GSitulei", "GHuatieg", "GZhaozhij",
            "YWudangdz", "YTiezhangdz", "YLieduohen", "YShangguany", "YQiuchuj",
            "PYoushaoz", "PHongjiuz", "PQingczl", "PMingwangz", "POuyangf",
            "OXuanhant", "OXueyanb", "OYinyangys", "OShiyouw", "OZhangwuj" };
        // 论剑段位：分数下限、名称
        private static readonly int[] _duanweiFen = { 0, 100, 300, 600, 1000, 1500, 2100 };
        /// <summary>
        /// Paired by index with the ascending lower bounds in _duanweiFen. Both arrays must keep
        /// the same length: GetDuanweiIndex walks one and GetDuanweiFromFen indexes the other.
        /// </summary>
        private static readonly string[] _duanweiName = { "初出茅庐", "小有名气", "声名鹊起", "名动一方", "威震江湖", "一代宗师", "武林神话" };

        #region 颜色
        /// <summary>
        /// 品质对应的颜色。
        /// </summary>
        public Color GetColorFromPinzhi(EnumPinzhi CoPinzhi, float CoAlpha = 1f)
        {
            // Any value without a case, including values outside the enum, falls back to mid grey
            // with the requested alpha.
            switch (CoPinzhi)
            {
                case EnumPinzhi.White: return new Color(1f, 1f, 1f, CoAlpha);
                case EnumPinzhi.Green: return new Color(0.2f, 0.85f, 0.2f, CoAlpha);
                case EnumPinzhi.Cyan: return new Color(0.2f, 0.7f, 1f, CoAlpha);
                case EnumPinzhi.Yellow: return new Color(1f, 0.9f, 0.2f, CoAlpha);
                case EnumPinzhi.Purple: return new Color(0.75f, 0.3f, 1f, CoAlpha);
                case EnumPinzhi.Orange: return new Color(1f, 0.55f, 0.1f, CoAlpha);
                case EnumPinzhi.Red: return new Color(1f, 0.2f, 0.2f, CoAlpha);
                default: return new Color(0.5f, 0.5f, 0.5f, CoAlpha);
            }
        }

        /// <summary>
        /// 通用颜色表。
        /// </summary>
        public Color GetTYColor(EnumTYColor CoColor)
        {
            // Unmatched values give opaque white; unlike GetColorFromPinzhi, every colour here is
            // fully opaque.
            switch (CoColor)
            {
                case EnumTYColor.Red: return new Color(1f, 0f, 0f, 1f);
                case EnumTYColor.Black: return new Color(0f, 0f, 0f, 1f);
                case EnumTYColor.Blue: return new Color(0f, 0f, 1f, 1f);
                case EnumTYColor.Cyan: return new Color(0f, 1f, 1f, 1f);
                case EnumTYColor.Gray: return new Color(0.5f, 0.5f, 0.5f, 1f);
                case EnumTYColor.Green: return new Color(0f, 1f, 0f, 1f);
                case EnumTYColor.Grey: return new Color(0.75f, 0.75f, 0.75f, 1f);
                case EnumTYColor.Magenta: return new Color(1f, 0f, 1f, 1f);
                case EnumTYColor.Tianlan: return new Color(0.4f, 0.7f, 1f, 1f);
                case EnumTYColor.Yellow: return new Color(1f, 0.92f, 0.016f, 1f);
                case EnumTYColor.Purple: return new Color(0.6f, 0.2f, 0.9f, 1f);
                case EnumTYColor.Orange: return new Color(1f, 0.5f, 0f, 1f);
                case EnumTYColor.Lanlv: return new Color(0f, 0.6f, 0.55f, 1f);
                case EnumTYColor.Zongse: return new Color(0.6f, 0.4f, 0.2f, 1f);
                case EnumTYColor.Caolv: return new Color(0.5f, 0.75f, 0.2f, 1f);
                case EnumTYColor.Dianqing: return new Color(0.1f, 0.2f, 0.55f, 1f);
                case EnumTYColor.Banhei: return new Color(0.25f, 0.25f, 0.25f, 1f);
                case EnumTYColor.Luehei: return new Color(0.15f, 0.15f, 0.15f, 1f);
                default: return new Color(1f, 1f, 1f, 1f);
            }
        }
        #endregion

        #region 名称
        /// <summary>
        /// 武学系数（擅长武功）名称。
        /// </summary>
        public string GetXishuTypeName(EnumXishuType CoType)
        {
            switch (CoType)
            {
                case EnumXishuType.Quanzhang: return "拳掌";
                case EnumXishuType.Jian: return "御剑";
                case EnumXishuType.Bingqi: return "兵器";
                case EnumXishuType.Andu: return "暗毒";
                case EnumXishuType.Zhitui: return "指腿";
                default: return "无";
            }
        }

        /// <summary>
        /// 武功类型名称（技能详情）。
        /// </summary>
        public string GetSkillTypeName(EnumSkillType CoType)
        {
            switch (CoType)
            {
                case EnumSkillType.Neigong: return "内功";
                case EnumSkillType.Qinggong: return "轻功";
                case EnumSkillType.Teji: return "特技";
                case EnumSkillType.Jian: return "剑法";
                case EnumSkillType.Bingqi: return "兵器";
                case EnumSkillType.Andu: return "暗毒";
                case EnumSkillType.Quanzhang: return "拳掌";
                case EnumSkillType.Zhitui: return "指腿";
                default: return "无";
            }
        }

        /// <summary>
        /// 武功类型名称（列表行），与 GetSkillTypeName 同表。
        /// </summary>
        public string GetNameFromSkillType(EnumSkillType CoType)
        {
            // Shares its table with GetSkillTypeName, so a change there shows in both list rows
            // and details.
            return GetSkillTypeName(CoType);
        }

        /// <summary>
        /// 物品类型名称。
        /// </summary>
        public string GetItemTypeName(EnumItemType CoType)
        {
            switch (CoType)
            {
                case EnumItemType.Jian: return "剑";
                case EnumItemType.Bingqi: return "兵器";
                case EnumItemType.Andu: return "暗器";
                case EnumItemType.Quanzhang: return "拳掌";
                case EnumItemType.Zhitui: return "指腿";
                case EnumItemType.Armor: return "防具";
                case EnumItemType.Book: return "秘籍";
                case EnumItemType.Canye: return "残页";
                case EnumItemType.Dizi: return "传记";
                case EnumItemType.DiziSuipian: return "传记碎片";
                default: return "无";
            }
        }

        /// <summary>
        /// 附加属性名称。
        /// </summary>
        public string GetFujiaSXName(EnumFujiaSX CoSX)
        {
            // Unmatched attributes give 无, as in every name table here.
            switch (CoSX)
            {
                case EnumFujiaSX.MaxHP: return "生命";
                case EnumFujiaSX.MaxMana: return "内力";
                case EnumFujiaSX.Mingzhong: return "命中";
                case EnumFujiaSX.Zhaojia: return "招架";
                case EnumFujiaSX.Shanbi: return "闪避";
                case EnumFujiaSX.Baoji: return "暴击";
                case EnumFujiaSX.Yubao: return "御暴";
                case EnumFujiaSX.Miaoshang: return "免伤";
                case EnumFujiaSX.Sudu: return "速度";
                case EnumFujiaSX.Weili: return "威力";
                case EnumFujiaSX.WeiliJian: return "剑法威力";
                case EnumFujiaSX.WeiliBingqi: return "兵器威力";
                case EnumFujiaSX.WeiliQuanzhang: return "拳掌威力";
                case EnumFujiaSX.WeiliAndu: return "暗毒威力";
                case EnumFujiaSX.WeiliZhitui: return "指腿威力";
                case EnumFujiaSX.HutiJilv: return "护体几率";
                case EnumFujiaSX.JialiJilv: return "加力几率";
                case EnumFujiaSX.Gongji: return "攻击";
                case EnumFujiaSX.Fangyu: return "防御";
                case EnumFujiaSX.XSJian: return "剑法系数";
                case EnumFujiaSX.XSBingqi: return "兵器系数";
                case EnumFujiaSX.XSAndu: return "暗毒系数";
                case EnumFujiaSX.XSQuanzhang: return "拳掌系数";
                case EnumFujiaSX.XSZhitui: return "指腿系数";
                case EnumFujiaSX.ZuizhongDamage: return "最终伤害";
                case EnumFujiaSX.ZhujueJian: return "掌门剑法";
                case EnumFujiaSX.ZhujueBingqi: return "掌门兵器";
                case EnumFujiaSX.ZhujueAndu: return "掌门暗毒";
                case EnumFujiaSX.ZhujueQuanzhang: return "掌门拳掌";
                case EnumFujiaSX.ZhujueZhitui: return "掌门指腿";
                default: return "无";
            }
        }

        /// <summary>
        /// 经脉名称。
        /// </summary>
        public string GetXueName(EnumXue CoXue)
        {
            switch (CoXue)
            {
                case EnumXue.Dumai: return "督脉";
                case EnumXue.Renmai: return "任脉";
                case EnumXue.Chongmai: return "冲脉";
                case EnumXue.Daimai: return "带脉";
                case EnumXue.Yangwei: return "阳维脉";
                case EnumXue.Yinwei: return "阴维脉";
                case EnumXue.yangqiao: return "阳跷脉";
                case EnumXue.Yinqiao: return "阴跷脉";
                default: return "无";
            }
        }

        /// <summary>
        /// 门派建筑名称。
        /// </summary>
        public string GetJianzhuName(EnumJianzhu CoJianzhu)
        {
            switch (CoJianzhu)
            {
                case EnumJianzhu.Zhengdian: return "正殿";
                case EnumJianzhu.Cangjing: return "藏经阁";
                case EnumJianzhu.Yanwu: return "演武场";
                case EnumJianzhu.Lilian: return "历练场";
                case EnumJianzhu.Neixiu: return "内修室";
                case EnumJianzhu.Henglian: return "横练房";
                case EnumJianzhu.Meihua: return "梅花桩";
                case EnumJianzhu.Zhuzao: return "铸造坊";
                case EnumJianzhu.Zhizao: return "制造坊";
                case EnumJianzhu.Kuangchang: return "矿场";
                case EnumJianzhu.Shoulie: return "狩猎场";
                case EnumJianzhu.Jiuguan: return "酒馆";
                case EnumJianzhu.Cangku: return "仓库";
                default: return "无";
            }
        }

        /// <summary>
        /// 江湖门派的显示名，取 NPCMenpai 表的 Name 列。
        /// </summary>
        public string GetMenpaiName(EnumNPCMenpai CoMenpai)
        {
            // None returns without touching the database. Any other member uses its enum name as
            // the row key, with a fresh SQLiteHelper opened and closed per call.
            if (CoMenpai == EnumNPCMenpai.None)
            {
                return "无";
            }
            SQLiteHelper sql = new SQLiteHelper();
            string name = sql.QueryString("NPCMenpai", "Name", CoMenpai.ToString());
            sql.SQLiteClose();
            return name;
        }

        /// <summary>
        /// 势力任务的地点名。
        /// </summary>
        public string GetShiliTaskDianName(EnumNPCMenpai CoMenpai)
        {
            // Seven sects have fixed places and None yields an empty string. Any other sect falls
            // through to its database name plus a fixed suffix, which costs one query.
            switch (CoMenpai)
            {
                case EnumNPCMenpai.Youjian: return "城郊破庙";
                case EnumNPCMenpai.Longmen: return "大漠黑风寨";
                case EnumNPCMenpai.Qingcheng: return "青城后山";
                case EnumNPCMenpai.Duanjia: return "无量山谷";
                case EnumNPCMenpai.Taohua: return "东海荒岛";
                case EnumNPCMenpai.Baituo: return "白驼山下";
                case EnumNPCMenpai.Xiangyang: return "襄阳城外";
                case EnumNPCMenpai.None: return string.Empty;
                default: return GetMenpaiName(CoMenpai) + "山门外";
            }
        }
        #endregion

        #region 公式
        /// <summary>
        /// 当前门派等级，按 LinS.MenpaiEXP 计算。
        /// </summary>
        public int GetMenpaiLevel()
        {
            // Reads LinS.MenpaiEXP at call time, so the level follows the latest experience.
            return GetMenpaiLevel(LinS.MenpaiEXP);
        }

        /// <summary>
        /// 门派等级：升到 L+1 级需要 L*L*100 经验，所以 L = floor(sqrt(exp/100))+1，至少 1 级。
        /// </summary>
        public int GetMenpaiLevel(int CoEXP)
        {
            // Zero and negative experience give level 1. Example: 2500 exp gives sqrt(25) = 5, so
            // level 6; 99 exp gives sqrt(0.99), which floors to 0, so level 1.
            if (CoEXP <= 0)
            {
                return 1;
            }
            return (int)Math.Floor(Math.Sqrt(CoEXP / 100.0)) + 1;
        }

        /// <summary>
        /// 建筑升级消耗，与 Menpai.BtnShengji 相同：40级及以下为铜钱，以上为银票；目标为基础（Jichu）时打折。
        /// </summary>
        public int GetJianzhuUpEXP(int CoLevel)
        {
            // The two price curves meet at level 40. At level 10 the cost is 450, or 380 when
            // LinS.JQMubiao is Jichu. At level 50 the float result truncates to 125, or 105 when
            // discounted.
            bool isDazhe = LinS.JQMubiao == EnumMubiao.Jichu;
            if (CoLevel <= 40)
            {
                return isDazhe ? 180 + CoLevel * 20 : 200 + CoLevel * 25;
            }
            return isDazhe ? (int)(40 + CoLevel * 1.3f) : (int)(50 + CoLevel * 1.5f);
        }

        /// <summary>
        /// 收录一个人物或一门武功所需的碎片数。
        /// </summary>
        public int GetPinzhiNeedCount(EnumPinzhi CoPinzhi)
        {
            // Higher qualities need more fragments, from 2 for White to 150 for Red; unlisted
            // values need 0.
            switch (CoPinzhi)
            {
                case EnumPinzhi.White: return 2;
                case EnumPinzhi.Green: return 10;
                case EnumPinzhi.Cyan: return 30;
                case EnumPinzhi.Yellow: return 50;
                case EnumPinzhi.Purple: return 80;
                case EnumPinzhi.Orange: return 120;
                case EnumPinzhi.Red: return 150;
                default: return 0;
            }
        }

        /// <summary>
        /// 经脉经验带来的属性加成（生命、内力、命中、暴击、招架、闪避、免伤、速度）。
        /// </summary>
        public int GetXueValue(EnumXue CoXue, int CoEXP)
        {
            // Zero or negative experience gives no bonus. Integer division rounds down: 250 exp
            // gives Dumai 50, Renmai 25, the four channels divided by 50 give 5, yangqiao 12 and
            // Yinqiao 2.
            if (CoEXP <= 0)
            {
                return 0;
            }
            switch (CoXue)
            {
                case EnumXue.Dumai: return CoEXP / 5;
                case EnumXue.Renmai: return CoEXP / 10;
                case EnumXue.Chongmai:
                case EnumXue.Daimai:
                case EnumXue.Yangwei:
                case EnumXue.Yinwei: return CoEXP / 50;
                case EnumXue.yangqiao: return CoEXP / 20;
                case EnumXue.Yinqiao: return CoEXP / 100;
                default: return 0;
            }
        }

        /// <summary>
        /// 绝招画图难度 1..10：品质越高、层数越高越难。
        /// </summary>
        public int GetHuaNanduFromSkill(SkillD CoSkill)
        {
            // A null skill counts as the easiest. Level uses integer division, so every three
            // levels add one step, and the sum is clamped (a sum of 14 becomes 10).
            if (CoSkill == null)
            {
                return 1;
            }
            int nandu = (int)CoSkill.Pinzhi + CoSkill.Level / 3;
            return Math.Min(Math.Max(nandu, 1), 10);
        }
        #endregion

        #region 时间与数字
        /// <summary>
        /// 当前江湖日期，按总回合 LinS.HuiheDic[Zong]。
        /// </summary>
        public string GetJianghuTime()
        {
            int huihe;
            // TryGetValue leaves huihe at 0 when the Zong entry is missing; the overload below
            // treats that as the first day.
            LinS.HuiheDic.TryGetValue(EnumHuihe.Zong, out huihe);
            return GetJianghuTime(huihe);
        }

        /// <summary>
        /// 回合数转成江湖日期：一回合一天，每月三十天，每年十二月；第1回合为一年一月初一。
        /// </summary>
        public string GetJianghuTime(int CoHuihe)
        {
            // Counts whole days from zero, and round 0 or below is treated as round 1. Example:
            // round 400 gives day 399. The year is 399/360+1 = 2, the month 399/30 % 12 + 1 = 2
            // and the day 399 % 30 + 1 = 10, giving 二年二月初十.
            int tian = Math.Max(CoHuihe, 1) - 1;
            int nian = tian / 360 + 1;
            int yue = tian / 30 % 12 + 1;
            int ri = tian % 30 + 1;
            string riS;
            // Days 1–10 take the 初 prefix and 21–29 use 廿 with a single digit. Days 11–20 and 30
            // are spelled as plain numbers, such as 十五 and 三十.
            if (ri <= 10)
            {
                riS = "初" + NumberToChinese(ri);
            }
            else if (ri > 20 && ri < 30)
            {
                riS = "廿" + _shuzi[ri - 20];
            }
            else
            {
                riS = NumberToChinese(ri);
            }
            return NumberToChinese(nian) + "年" + NumberToChinese(yue) + "月" + riS;
        }

        /// <summary>
        /// 整数转中文数字，如 11 → 十一，105 → 一百零五，20000 → 二万。
        /// </summary>
        public string NumberToChinese(int CoNum)
        {
            if (CoNum == 0)
            {
                return _shuzi[0];
            }
            // Negating int.MinValue would overflow, so it is written with int.MaxValue's digits
            // after the minus sign.
            if (CoNum < 0)
            {
                return "负" + NumberToChinese(CoNum == int.MinValue ? int.MaxValue : -CoNum);
            }
            string s;
            // Values of one hundred million and up are split at 亿. A remainder below 10,000,000
            // gets a 零 for the skipped digits, and a zero remainder adds nothing.
            if (CoNum >= 100000000)
            {
                int yu = CoNum % 100000000;
                s = NumberToChinese(CoNum / 100000000) + "亿" + (yu == 0 ? "" : (yu < 10000000 ? "零" : "") + QianyiNei(yu));
            }
            else
            {
                s = QianyiNei(CoNum);
            }
            // 开头的“一十”读作“十”，如 十一、十万
            if (s.StartsWith("一十", StringComparison.Ordinal))
            {
                // Only the front is trimmed: 100010 becomes 十万零一十, keeping the inner 一十.
                s = s.Substring(1);
            }
            return s;
        }

        // 1..99999999
        private string QianyiNei(int CoNum)
        {
            // Splits at 万 the same way: 10500 gives 一万, then 零, then 五百, so 一万零五百; 20000 stops at
            // 二万.
            if (CoNum >= 10000)
            {
                int yu = CoNum % 10000;
                return WanNei(CoNum / 10000) + "万" + (yu == 0 ? "" : (yu < 1000 ? "零" : "") + WanNei(yu));
            }
            return WanNei(CoNum);
        }

        // 1..9999
        private string WanNei(int CoNum)
        {
            string s = string.Empty;
            bool isLing = false;
            // Walks from thousands down to ones, and a zero digit sets isLing only after something
            // has been written. So leading zeros vanish, a run of inner zeros yields one 零, and
            // trailing zeros write nothing. Example: 1005 gives 一千零五 and 1050 gives 一千零五十.
            for (int u = 3; u >= 0; u--)
            {
                int d = CoNum / (int)Math.Pow(10, u) % 10;
                if (d == 0)
                {
                    isLing = s.Length > 0;
                    continue;
                }
                if (isLing)
                {
                    s += _shuzi[0];
                    isLing = false;
                }
                s += _shuzi[d] + _danwei[u];
            }
            return s;
        }
        #endregion

        #region 随机名字
        /// <summary>
        /// 随机人名（新建角色）。
        /// </summary>
        public string GetRenName(bool CoIsMan)
        {
            // UnityEngine.Random.Range with int arguments excludes the upper bound, so every array
            // index can be drawn and none goes out of range.
            string[] ming = CoIsMan ? _nanMing : _nvMing;
            return _xingshi[UnityEngine.Random.Range(0, _xingshi.Length)] + ming[UnityEngine.Random.Range(0, ming.Length)];
        }

        /// <summary>
        /// 随机门派名（新建角色），至少三个字。
        /// </summary>
        public string GetMenpaiName()
        {
            return _menpaiQian[UnityEngine.Random.Range(0, _menpaiQian.Length)] + _menpaiHou[UnityEngine.Random.Range(0, _menpaiHou.Length)];
        }
        #endregion

        #region 描述
        /// <summary>
        /// 论剑段位名称。
        /// </summary>
        public string GetDuanweiFromFen(int CoFen)
        {
            // Shares GetDuanweiIndex with the icon lookup, so name and icon always agree for a
            // score.
            return _duanweiName[GetDuanweiIndex(CoFen)];
        }

        /// <summary>
        /// 论剑段位图标，"NpcBanshen/" 下的图名。
        /// </summary>
        public string GetDuanweiIconFromFen(int CoFen)
        {
            // Icon numbering starts at 1, so index 3 maps to Duanwei4.
            return "Duanwei" + (GetDuanweiIndex(CoFen) + 1);
        }

        private int GetDuanweiIndex(int CoFen)
        {
            // Scans down from the highest bound to the first one the score reaches. Example: 650
            // passes 2100, 1500 and 1000 and stops at 600, index 3 (名动一方). Any score under 100,
            // negatives included, lands on index 0.
            int i = _duanweiFen.Length - 1;
            while (i > 0 && CoFen < _duanweiFen[i]) i--;
            return i;
        }

        /// <summary>
        /// 掌门等级（1..100）对应的武学境界。
        /// </summary>
        public string GetLevelMS(int CoLevel)
        {
            // Each bound is an exclusive upper limit, so level 9 is still the first tier and 10 is
            // the second. Anything 90 or above, past 100 too, gets the last tier.
            if (CoLevel < 10) return "初窥门径";
            if (CoLevel < 20) return "略有小成";
            if (CoLevel < 35) return "融会贯通";
            if (CoLevel < 50) return "炉火纯青";
            if (CoLevel < 70) return "出神入化";
            if (CoLevel < 90) return "登峰造极";
            return "返璞归真";
        }

        /// <summary>
        /// 门派善恶值对应的行事评语。
        /// </summary>
        public string GetShaneMS(int CoShane)
        {
            // Checked from the top down, the positive bounds are inclusive and the negative ones
            // exclusive. So 200 gives 正直端方, -200 gives 乖张任性 and -700 gives 穷凶极恶.
            if (CoShane >= 700) return "光明磊落";
            if (CoShane >= 400) return "侠肝义胆";
            if (CoShane >= 200) return "正直端方";
            if (CoShane > -200) return "亦正亦邪";
            if (CoShane > -400) return "乖张任性";
            if (CoShane > -700) return "心狠手辣";
            return "穷凶极恶";
        }

        /// <summary>
        /// 特技名称（FightScene 中生效的14种特技）。
        /// </summary>
        public string GetTejiName(string CoZKey)
        {
            // Keys must match exactly, case included; any other key, null included, gives 无.
            switch (CoZKey)
            {
                case "TFoguang": return "佛光护体";
                case "THubo": return "左右互搏";
                case "TJiujie": return "九劫之身";
                case "TLongxiang": return "龙象之躯";
                case "TQiguang": return "气罡";
                case "TQingcheng": return "倾城身法";
                case "TShengguang": return "圣光";
                case "TTiandi": return "天地同守";
                case "TWanjian": return "万剑归心";
                case "TWuwo": return "无我";
                case "TXiantian": return "先天一气";
                case "TXiaoao": return "笑傲";
                case "TXuanhan": return "玄寒";
                case "TYinyang": return "阴阳调和";
                default: return "无";
            }
        }

        /// <summary>
        /// 特技描述，按 FightScene 中的实际效果。
        /// </summary>
        public string GetTejiMiaoshu(string CoZKey)
        {
            // Uses the same key set as GetTejiName; any unmatched key gives 无.
            switch (CoZKey)
            {
                case "TFoguang": return "每回合行动前恢复15%最大生命";
                case "THubo": return "出手造成的伤害提高15%";
                case "TJiujie": return "受到攻击时，对手的威力提高50%";
                case "TLongxiang": return "受到的伤害降低20%";
                case "TQiguang": return "出手造成的伤害提高15%；受到的伤害降低15%";
                case "TQingcheng": return "受到攻击时，对手的暴击率降低30%";
                case "TShengguang": return "受到攻击时，对手的暴击率降低20%";
                case "TTiandi": return "未被暴击时，招架率提高40%";
                case "TWanjian": return "剑法攻击必定命中";
                case "TWuwo": return "受到的伤害降低20%";
                case "TXiantian": return "每回合行动前恢复10%最大生命和内力";
                case "TXiaoao": return "受到攻击时，对手的命中率降低20%（不低于72%）";
                case "TXuanhan": return "命中后暴击率提高15%";
                case "TYinyang": return "受到的伤害降低25%";
                default: return "无";
            }
        }

        /// <summary>
        /// 装备图标名（"WupinIcon/" 下），按种类与品质，如 JianPurple。
        /// </summary>
        public string GetEquipPicZkey(EnumPinzhi CoPinzhi, EnumEquipZL CoZhonglei)
        {
            // Enum ToString gives the member name, so Jian with Purple yields JianPurple; a value
            // outside the declared members would produce its number instead.
            return CoZhonglei.ToString() + CoPinzhi.ToString();
        }
        #endregion

        #region 江湖门派
        /// <summary>
        /// 与该门派交互所需的善恶倾向：1 需要正气，-1 需要负神，0 不限。取 NPCMenpai 表的
        /// 江湖善恶区间 [JHShaneDown, JHShaneUp]：整段为正是正派，整段为负是邪派。
        /// </summary>
        public int NeedShane(EnumNPCMenpai CoMenpai)
        {
            // Only the range [JHShaneDown, JHShaneUp] decides. A range wholly above zero needs
            // positive standing, and one wholly below zero needs negative. A range that touches or
            // spans zero, such as [-100, 300] or [0, 500], needs none.
            if (CoMenpai == EnumNPCMenpai.None)
            {
                return 0;
            }
            SQLiteHelper sql = new SQLiteHelper();
            // Both values come from one open helper, which is closed before the range is judged.
            int up = sql.QueryInt("NPCMenpai", "JHShaneUp", CoMenpai.ToString());
            int down = sql.QueryInt("NPCMenpai", "JHShaneDown", CoMenpai.ToString());
            sql.SQLiteClose();
            if (down > 0) return 1;
            if (up < 0) return -1;
            return 0;
        }

        /// <summary>
        /// 与该门派送礼、接任务所需的门派声望等级（NPCMenpai 表 JHLevel）。
        /// </summary>
        public int GetJiaohuLevel(EnumNPCMenpai CoMenpai)
        {
            // None reports level 1 without a database query.
            if (CoMenpai == EnumNPCMenpai.None)
            {
                return 1;
            }
            SQLiteHelper sql = new SQLiteHelper();
            int level = sql.QueryInt("NPCMenpai", "JHLevel", CoMenpai.ToString());
            sql.SQLiteClose();
            return level;
        }

        /// <summary>
        /// 掠夺时迎战的长老阵容（NPC key）。
        /// </summary>
        public List<string> GetZhenrongZhanglao(EnumNPCMenpai CoMenpai)
        {
            // Reads ZuheJingying without head mode, so index 0 is allowed like any other entry.
            return GetZhenrong(CoMenpai, "ZuheJingying", false);
        }

        /// <summary>
        /// 踢馆时迎战的掌门阵容（NPC key）：掌门在前。
        /// </summary>
        public List<string> GetZhenrongZhangmen(EnumNPCMenpai CoMenpai)
        {
            return GetZhenrong(CoMenpai, "ZuheDizi", true);
        }

        // 按组合下标取 DiziList 中的 NPC key，最多5人
        private List<string> GetZhenrong(EnumNPCMenpai CoMenpai, string CoLie, bool CoIsZhangmen)
        {
            // None returns an empty list without a query. DiziList and the chosen index column are
            // both split on '|', and each index picks one DiziList entry.
            List<string> nL = new List<string>();
            if (CoMenpai == EnumNPCMenpai.None)
            {
                return nL;
            }
            SQLiteHelper sql = new SQLiteHelper();
            string[] diziA = sql.QueryString("NPCMenpai", "DiziList", CoMenpai.ToString()).Split('|');
            string[] indexA = sql.QueryString("NPCMenpai", CoLie, CoMenpai.ToString()).Split('|');
            sql.SQLiteClose();
            // In head mode the first DiziList entry goes first unless it is empty or None. Later
            // index-0 entries are then skipped, so it never appears twice.
            if (CoIsZhangmen && diziA[0].Length > 0 && diziA[0] != "None")
            {
                nL.Add(diziA[0]);
            }
            // Indexes are skipped if they fail to parse, fall outside DiziList or point at an
            // empty entry; repeats are added each time, and the list stops at five. Example:
            // DiziList A|B|C with indexes 0|2|9|x in head mode gives A, C.
            for (int i = 0; i < indexA.Length && nL.Count < 5; i++)
            {
                int index;
                if (!int.TryParse(indexA[i], out index) || index < 0 || index >= diziA.Length || diziA[index].Length == 0)
                {
                    continue;
                }
                // 掌门已在首位
                if (CoIsZhangmen && index == 0)
                {
                    continue;
                }
                nL.Add(diziA[index]);
            }
            return nL;
        }

        /// <summary>
        /// 江湖录第 n 位（1..25）挑战者的 NPC key。
        /// </summary>
        public string GetJHLZKey(int CoN)
        {
            // Out-of-range positions are clamped rather than rejected: 0 or below gives the first
            // key, and 30 gives the twenty-fifth.
            return _jhlKeys[Math.Min(Math.Max(CoN, 1), _jhlKeys.Length) - 1];
        }
        #endregion

        #region 门派数据
        /// <summary>
        /// 英雄谱加碎片：没有条目时新建（计数0），已收录（-1）时不变。返回该条目。
        /// </summary>
        public TupleSP<RenD, int> YingxiongpAdd(string CoZKey, int CoCount)
        {
            // Entries are matched by the ZKey of their data. A new entry is added to
            // LinS.YingxiongpList with count 0 before the fragments are applied, so a first call
            // with 3 leaves it at 3.
            TupleSP<RenD, int> nT = LinS.YingxiongpList.Find(t => t.Data.ZKey == CoZKey);
            if (nT == null)
            {
                nT = new TupleSP<RenD, int>(RenFun.GO.SCPlayerDiziFromS(string.Empty, true, CoZKey), 0);
                LinS.YingxiongpList.Add(nT);
            }
            if (nT.Count != -1)
            {
                nT.Count += CoCount;
            }
            return nT;
        }

        /// <summary>
        /// 英雄谱收录完成：计数设为 -1；没有条目时新建。
        /// </summary>
        public void YingxiongpSetOK(string CoZKey)
        {
            // Unlike YingxiongpAdd, a missing entry is created already at -1, and nothing is
            // returned.
            TupleSP<RenD, int> nT = LinS.YingxiongpList.Find(t => t.Data.ZKey == CoZKey);
            if (nT == null)
            {
                LinS.YingxiongpList.Add(new TupleSP<RenD, int>(RenFun.GO.SCPlayerDiziFromS(string.Empty, true, CoZKey), -1));
                return;
            }
            nT.Count = -1;
        }

        /// <summary>
        /// 藏经阁加残页：没有条目时新建（计数0），已收录（-1）时不变。
        /// </summary>
        public void CangjinggeAdd(string CoZKey, int CoCount)
        {
            // Works like YingxiongpAdd on LinS.CangjinggeList, building a new entry through
            // SkillFun.GO.SCSkillD, but returns nothing.
            TupleSP<SkillD, int> nT = LinS.CangjinggeList.Find(t => t.Data.ZKey == CoZKey);
            if (nT == null)
            {
                nT = new TupleSP<SkillD, int>(SkillFun.GO.SCSkillD(CoZKey), 0);
                LinS.CangjinggeList.Add(nT);
            }
            if (nT.Count != -1)
            {
                nT.Count += CoCount;
            }
        }

        /// <summary>
        /// 按 ZKey 在门派弟子中查找，找不到返回 null。
        /// </summary>
        public RenD GetRenDFromDiziList(string CoZKey)
        {
            // List.Find returns the first match, so if a ZKey appears twice only the earlier entry
            // is returned.
            return LinS.DiziList.Find(d => d.ZKey == CoZKey);
        }

        /// <summary>
        /// 该人物今日是否已行动（掌门记作 "Player"）。
        /// </summary>
        public bool IsDiziXingdong(RenD CoRen)
        {
            if (CoRen == null)
            {
                return false;
            }
            // A null person counts as not acted. The head is looked up under the fixed key Player
            // rather than its ZKey, so its action has to be recorded under that key.
            return LinS.HaveXingdongL.Contains(CoRen.IsPlayer ? "Player" : CoRen.ZKey);
        }

        /// <summary>
        /// 状态列表中是否有未结束的该状态。
        /// </summary>
        public bool IsBuffListHave(List<BuffD> CoList, EnumBuff CoBuff)
        {
            // A null list, null entries and finished states all count as absent.
            return CoList != null && CoList.Exists(b => b != null && b.Buff == CoBuff && !b.IsFinished);
        }

        /// <summary>
        /// 记录小游戏得分："Nozuobi"+分数。
        /// </summary>
        public void SetXYXScore(int CoPoint)
        {
            // The score is appended as digits, so 95 gives Nozuobi95, replacing any earlier value.
            LinS.XYXScore = "Nozuobi" + CoPoint;
        }

        /// <summary>
        /// 删除所有子物体（重建列表前调用）。
        /// </summary>
        public void ClearZiOB(Transform CoParent)
        {
            if (CoParent == null)
            {
                return;
            }
            // Object.Destroy takes effect at the end of the frame, so the children still exist and
            // count toward childCount until then; a rebuild in the same frame cannot rely on
            // childCount having dropped.
            for (int i = CoParent.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(CoParent.GetChild(i).gameObject);
            }
        }
        #endregion

        #region unity
        /// <summary>
        /// Built once by the static constructor before ZFun is first used; the private setter keeps
        /// callers from replacing it.
        /// </summary>
        public static ZFun GO { get; private set; }
        static ZFun()
        {
            GO = new ZFun();
        }
        #endregion
    }
}
