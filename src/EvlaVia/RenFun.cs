/*
 * Makes RenD records and fills the shared static LinS state from the 1006 reply. Characters come
 * from two sources: NPC table rows read through SQLiteHelper, or comma-separated character strings
 * from the server. Both builders end by calling RefreshRenD, which rebuilds every combat number
 * from scratch. The later overrides by the public builders are ZKey, the player flags, level,
 * Zhuanshi and name. Level and Zhuanshi changes are followed by another RefreshRenD; the others
 * come after the last refresh. Callers use the single shared instance GO.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace EvlaVia
{
    /// <summary>
    /// 人物工具：登录数据（1006）、NPC与弟子的生成、战斗数值的计算。
    /// 势力任务：NPC等级至少提到本门派等级（LinS.MenpaiLevel）。
    /// 江湖路：第n关（LinS.JHLInt）的NPC等级加2n，转世次数等于挑战该关所需的转世次数。
    /// 数值：基础值随等级、资质上升，再加已装备武功、装备、天赋、经脉，生命内力乘以(1+0.1×转世)。
    /// </summary>
    public class RenFun
    {
        /// <summary>
        /// 掌门（主角），GetAllData 填写。
        /// </summary>
        public static RenD PlayerD;

        /// <summary>
        /// 向服务器请求全部数据（1006），回来后填写 PlayerD 与 LinS，最后置 LinS.IsDengluDataOK。
        /// </summary>
        public void GetAllData()
        {
            Net.Instance.Send(1006, OnGetAllDataCB);
        }

        private void OnGetAllDataCB(ActionResult actionResult)
        {
            // A missing reply counts as code 0, so it falls into the error branch.
            int _fanhui = actionResult == null ? 0 : actionResult.Get<int>("SFanhui");
            if (_fanhui != (int)EnumSF.Success)
            {
                // 3、4 掉线回登录；其余（含无回复）提示数据出错
                SceneManagerFun SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
                // Codes 3 and 4 send the player back to the Denglu scene; every other code,
                // including 0, only shows a system prompt. Either way LinS is left untouched.
                if (_fanhui == (int)EnumSF.UnLogin || _fanhui == (int)EnumSF.repeatLogin)
                {
                    SMF.LoadScene("Denglu");
                }
                else
                {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                }
                return;
            }
            // ResultS is unzipped and then parsed as JSON. Each field below is cast with (int), so
            // a missing or non-integer field throws. That stops the fill midway and leaves
            // IsDengluDataOK unset.
            JsonData jd = ZDataHelper.ZToObj(ZipHelper.JieyaS(actionResult.Get<string>("ResultS")));
            //门派与资源
            LinS.UserId = (int)jd["UserId"];
            LinS.MenpaiName = jd["MenpaiName"].ToString();
            LinS.MenpaiEXP = (int)jd["MenpaiEXP"];
            // MenpaiLevel is computed by ZFun, not read from the reply.
            LinS.MenpaiLevel = ZFun.GO.GetMenpaiLevel();
            LinS.Tongqian = (int)jd["Tongqian"];
            LinS.Yinpiao = (int)jd["Yinpiao"];
            LinS.Yuanbao = (int)jd["Yuanbao"];
            LinS.Yingxiongling = (int)jd["Yingxiongling"];
            LinS.Yueli = (int)jd["Yueli"];
            LinS.Lingjing = (int)jd["Lingjing"];
            LinS.MenpaiShane = (int)jd["MenpaiShane"];
            LinS.Yanjiudian = (int)jd["Yanjiudian"];
            LinS.Tiekuang = (int)jd["Tiekuang"];
            LinS.Pige = (int)jd["Pige"];
            LinS.Zhuanshi = (int)jd["Zhuanshi"];
            LinS.DWFen = (int)jd["DWFen"];
            LinS.TZCishu = (int)jd["TZCount"];
            LinS.NewbieI = (int)jd["NewbieI"];
            LinS.HuiheDic[EnumHuihe.Zong] = (int)jd["HuiheZong"];
            LinS.HuiheDic[EnumHuihe.Zhaomu] = (int)jd["HuiheZhaomu"];
            LinS.MeiriHuihe = (int)jd["MeiriHuihe"];
            LinS.QiriQiandaoInt = (int)jd["QiriQiandaoInt"];
            LinS.QiriQiandaoDay = (int)jd["QiriQiandaoDay"];
            LinS.DengluDay = (int)jd["DengluDay"];
            LinS.JHLInt = (int)jd["JHLInt"];
            // The int is cast to EnumMubiao without a range check.
            LinS.JQMubiao = (EnumMubiao)(int)jd["JQMubiao"];
            LinS.JQWanchengdu = (int)jd["JQWanchengdu"];
            LinS.FBPilaoI = (int)jd["FBPilaoI"];
            //按位置的列表：空位跳过但序号照算
            string[] _arr = SplitS(jd["HaoganS"], '|', true);
            LinS.HaoganDic.Clear();
            // Empty entries are kept so that position i stays key i. For example, "5||8" gives key
            // 0 → 5 and key 2 → 8, and key 1 is absent.
            for (int i = 0; i < _arr.Length; i++)
            {
                if (_arr[i].Length > 0)
                {
                    LinS.HaoganDic.Add((EnumNPCMenpai)i, int.Parse(_arr[i]));
                }
            }
            _arr = SplitS(jd["JianzhuLevelS"], '|', true);
            LinS.JianzhuLevelDic.Clear();
            for (int i = 0; i < _arr.Length; i++)
            {
                if (_arr[i].Length > 0)
                {
                    LinS.JianzhuLevelDic.Add((EnumJianzhu)i, int.Parse(_arr[i]));
                }
            }
            // Each list is cleared before refilling, so a second 1006 reply replaces the data
            // instead of appending to it.
            LinS.TequanList.Clear();
            foreach (string s in SplitS(jd["TequanS"], '|', false))
            {
                LinS.TequanList.Add(int.Parse(s));
            }
            LinS.MeiriI.Clear();
            foreach (string s in SplitS(jd["MeiriS"], '|', false))
            {
                LinS.MeiriI.Add(int.Parse(s));
            }
            LinS.MeiriLQ.Clear();
            foreach (string s in SplitS(jd["MeiriLQS"], '|', false))
            {
                LinS.MeiriLQ.Add(int.Parse(s));
            }
            LinS.ZhiwuList.Clear();
            LinS.ZhiwuList.AddRange(SplitS(jd["ZhiwuS"], '|', false));
            LinS.ZhuxianOKList.Clear();
            LinS.ZhuxianOKList.AddRange(SplitS(jd["ZhuxianOKS"], '|', false));
            LinS.HaveXingdongL.Clear();
            LinS.HaveXingdongL.AddRange(SplitS(jd["XingdongS"], '|', false));
            LinS.HaveYaobaowuList.Clear();
            foreach (string s in SplitS(jd["YaobaowuS"], '|', false))
            {
                // Names are parsed with Enum.Parse; an unknown name throws.
                LinS.HaveYaobaowuList.Add((EnumNPCMenpai)Enum.Parse(typeof(EnumNPCMenpai), s));
            }
            //仓库装备
            LinS.EquipList.Clear();
            foreach (string s in SplitS(jd["EquipS"], '|', false))
            {
                // Each entry is "key^level"; "A^3" becomes SCEquip("A", 3).
                string[] _e = s.Split('^');
                LinS.EquipList.Add(EquipFun.GO.SCEquip(_e[0], int.Parse(_e[1])));
            }
            //藏经阁、英雄谱
            LinS.CangjinggeList.Clear();
            foreach (string s in SplitS(jd["CangjinggeS"], '|', false))
            {
                string[] _c = s.Split('^');
                LinS.CangjinggeList.Add(new TupleSP<SkillD, int>(SkillFun.GO.SCSkillD(_c[0]), int.Parse(_c[1])));
            }
            LinS.YingxiongpList.Clear();
            foreach (string s in SplitS(jd["YingxiongpS"], '|', false))
            {
                string[] _y = s.Split('^');
                // With an empty character string, each hero is built from its NPC row and marked
                // as a player disciple.
                LinS.YingxiongpList.Add(new TupleSP<RenD, int>(SCPlayerDiziFromS(string.Empty, true, _y[0]), int.Parse(_y[1])));
            }
            //掌门与弟子
            PlayerD = SCPlayerDiziFromS(jd["Zhujue"].ToString(), false, "Player");
            LinS.DiziList.Clear();
            // Disciples are separated by '#', since each character string uses ',', ';' and '^'
            // inside it.
            foreach (string s in SplitS(jd["DiziS"], '#', false))
            {
                LinS.DiziList.Add(SCPlayerDiziFromS(s, true, string.Empty));
            }
            LinS.ChuzhanDiziList.Clear();
            // Deployed disciples are the same RenD objects as in DiziList, looked up by ZKey.
            // DiziList must therefore be filled first, and keys not found there are dropped.
            foreach (string s in SplitS(jd["ChuzhanS"], '|', false))
            {
                RenD _d = LinS.DiziList.Find(d => d.ZKey == s);
                if (_d != null)
                {
                    LinS.ChuzhanDiziList.Add(_d);
                }
            }
            // Set last, so the flag only turns true after every field above has been filled.
            LinS.IsDengluDataOK = true;
        }

        /// <summary>
        /// 按NPC表生成一个新的NPC。
        /// </summary>
        public RenD SCNPCRenD(string CoZKey)
        {
            RenD _d = SCFromNPCRow(CoZKey, true);
            // IsNPC is set after the refresh done inside SCFromNPCRow; RefreshRenD does not read
            // it.
            _d.IsNPC = true;
            return _d;
        }

        /// <summary>
        /// 势力任务的敌人：等级至少为本门派等级。
        /// </summary>
        public RenD SCShiliTaskRenD(string CoZKey)
        {
            RenD _d = SCNPCRenD(CoZKey);
            // If the NPC row says level 12 and MenpaiLevel is 20, the enemy becomes level 20. The
            // refresh then rebuilds its stats for that level.
            _d.Level = Math.Max(_d.Level, LinS.MenpaiLevel);
            RefreshRenD(_d, 1f);
            return _d;
        }

        /// <summary>
        /// 江湖路第 LinS.JHLInt 关的对手：等级加2倍关数，转世次数同挑战门槛（15/18/21/23关以上）。
        /// </summary>
        public RenD SCJHLNPC(string CoZKey)
        {
            RenD _d = SCNPCRenD(CoZKey);
            int _n = LinS.JHLInt;
            // For stage 19, the level rises by 38 and Zhuanshi becomes 2. Stage 16 gives 1, stage
            // 15 gives 0, and stage 24 gives 4.
            _d.Level += 2 * _n;
            _d.Zhuanshi = _n > 23 ? 4 : _n > 21 ? 3 : _n > 18 ? 2 : _n > 15 ? 1 : 0;
            RefreshRenD(_d, 1f);
            return _d;
        }

        /// <summary>
        /// CoS 为空：按NPC表生成 CoZKey 的弟子（CoIsDizi 为真即玩家弟子）；否则解析人物串 CoS，
        /// ZKey 为 "Player" 的是掌门。CoZKey 非空时作为 ZKey。
        /// </summary>
        public RenD SCPlayerDiziFromS(string CoS, bool CoIsDizi, string CoZKey)
        {
            // An empty CoS builds from the NPC row with CoIsNPC false, so skills are not built the
            // NPC way.
            RenD _d = string.IsNullOrEmpty(CoS) ? SCFromNPCRow(CoZKey, false) : SCFromRenS(CoS);
            if (!string.IsNullOrEmpty(CoZKey))
            {
                _d.ZKey = CoZKey;
            }
            // The player flags are decided after any ZKey override. A disciple whose key is
            // "Player" becomes the player, not a disciple.
            _d.IsPlayer = _d.ZKey == "Player";
            _d.IsPlayerDizi = CoIsDizi && !_d.IsPlayer;
            return _d;
        }

        /// <summary>
        /// 论剑对手的一个人物（1054 DWListS 的一项）；CoName 非空时用作名字（对方掌门）。
        /// </summary>
        public RenD SCLunjianDiFromS(string CoS, string CoName)
        {
            RenD _d = SCFromRenS(CoS);
            // 对手一方：不算玩家或玩家弟子
            _d.IsPlayer = false;
            // These flags are set after SCFromRenS has already refreshed the stats.
            _d.IsPlayerDizi = false;
            if (!string.IsNullOrEmpty(CoName))
            {
                _d.Name = CoName;
            }
            return _d;
        }

        /// <summary>
        /// 重算战斗数值，生命上限 × CoHPBi（敌方血量比例；战斗中 OnFightRen 把 HP 补满到上限），内力满。
        /// </summary>
        public void RefreshRenD(RenD CoD, float CoHPBi)
        {
            // Level is clamped to at least 1. For example, level 10 with ZiZhi 20 starts at hp 200
            // + 400 + 100 = 700 and mana 100 + 200 + 40 = 340.
            int l = Math.Max(1, CoD.Level);
            float hp = 200 + l * 40 + CoD.ZiZhi * 5;
            float mana = 100 + l * 20 + CoD.ZiZhi * 2;
            float mingzhong = 100 + l * 2, shanbi = 80 + l * 2, zhaojia = 100 + l * 2;
            float baoji = 100 + l * 2, yubao = 100 + l * 2, sudu = 50 + l, mianshang = l * 5;
            // These are reset first so that repeated refreshes do not pile up bonuses.
            CoD.HutiJilv = CoD.HutiXiaoguo = CoD.JialiJilv = CoD.JialiXiaoguo = 0;
            //已装备武功与装备的附加属性
            Dictionary<EnumFujiaSX, float> fj = new Dictionary<EnumFujiaSX, float>();
            // Only slots that pass IsYou (not null and with a non-empty ZKey) add their attribute
            // bonuses.
            SkillD[] zb = { CoD.ZBNeigong, CoD.ZBQinggong, CoD.ZBTeji, CoD.ZBWuqi, CoD.ZBKongshou };
            foreach (SkillD s in zb)
            {
                if (IsYou(s))
                {
                    AddFujia(fj, s.FujiaSXDIC);
                }
            }
            if (IsYou(CoD.ZBWeapon))
            {
                AddFujia(fj, CoD.ZBWeapon.FujiaSXDIC);
            }
            if (IsYou(CoD.ZBArmor))
            {
                AddFujia(fj, CoD.ZBArmor.FujiaSXDIC);
                // Armor's MainShuxing adds to hp here and again to Zhanli at the end.
                hp += CoD.ZBArmor.MainShuxing;
            }
            //内功
            if (IsYou(CoD.ZBNeigong))
            {
                SkillD ng = CoD.ZBNeigong;
                // With ManaBase 10, Level 5 and Qixuebi 2, mana gains 50 and hp gains 100.
                mana += ng.ManaBase * ng.Level;
                hp += ng.ManaBase * ng.Level * ng.Qixuebi;
                // These rates are taken from the internal skill, replacing the zeros set above;
                // percentage bonuses are added later.
                CoD.HutiJilv = ng.HutiJilv;
                CoD.HutiXiaoguo = ng.HutiXiaoguo;
                CoD.JialiJilv = ng.JialiJilv;
                CoD.JialiXiaoguo = ng.JialiXiaoguo;
            }
            //轻功
            if (IsYou(CoD.ZBQinggong))
            {
                SkillD qg = CoD.ZBQinggong;
                // Each light-skill stat scales with the skill's level.
                sudu += qg.Sudu * qg.Level;
                shanbi += qg.Shanbi * qg.Level;
                baoji += qg.Baoji * qg.Level;
                mingzhong += qg.QGMingzhong * qg.Level;
            }
            //经脉
            foreach (KeyValuePair<EnumXue, int> x in CoD.XueDic)
            {
                // GetXueValue turns the stored meridian value into a bonus, and each meridian
                // feeds exactly one stat.
                int v = ZFun.GO.GetXueValue(x.Key, x.Value);
                switch (x.Key)
                {
                    case EnumXue.Dumai: hp += v; break;
                    case EnumXue.Renmai: mana += v; break;
                    case EnumXue.Chongmai: mingzhong += v; break;
                    case EnumXue.Daimai: baoji += v; break;
                    case EnumXue.Yangwei: zhaojia += v; break;
                    case EnumXue.Yinwei: shanbi += v; break;
                    case EnumXue.yangqiao: mianshang += v; break;
                    case EnumXue.Yinqiao: sudu += v; break;
                }
            }
            //天赋：战斗按第一项自己读的不在此计（命中、威力等）；生命、内力、速度为定值，加力几率为比例，第二项的系数为定值
            void AddTianfu(EnumFujiaSX k, float v, bool isType2)
            {
                // Type1 counts only JialiJilv, MaxHP, MaxMana and Sudu. Type2 also counts the
                // XSJian..XSZhitui range, which relies on EnumFujiaSX declaring those keys in one
                // contiguous run. JialiJilv is added directly as a fraction, unlike the percentage
                // from fj below.
                if (k == EnumFujiaSX.JialiJilv)
                {
                    CoD.JialiJilv += v;
                }
                else if (k == EnumFujiaSX.MaxHP || k == EnumFujiaSX.MaxMana || k == EnumFujiaSX.Sudu || (isType2 && k >= EnumFujiaSX.XSJian && k <= EnumFujiaSX.XSZhitui))
                {
                    fj[k] = Fj(fj, k) + v;
                }
            }
            AddTianfu(CoD.Tianfu.Type1, CoD.Tianfu.Value1, false);
            AddTianfu(CoD.Tianfu.Type2, CoD.Tianfu.Value2, true);
            //附加属性（几率类是百分数）
            hp += Fj(fj, EnumFujiaSX.MaxHP);
            mana += Fj(fj, EnumFujiaSX.MaxMana);
            mingzhong += Fj(fj, EnumFujiaSX.Mingzhong);
            zhaojia += Fj(fj, EnumFujiaSX.Zhaojia);
            shanbi += Fj(fj, EnumFujiaSX.Shanbi);
            baoji += Fj(fj, EnumFujiaSX.Baoji);
            yubao += Fj(fj, EnumFujiaSX.Yubao);
            sudu += Fj(fj, EnumFujiaSX.Sudu);
            mianshang += Fj(fj, EnumFujiaSX.Miaoshang) + Fj(fj, EnumFujiaSX.Fangyu);
            // Percentages become fractions here: 15 becomes 0.15.
            CoD.HutiJilv += Fj(fj, EnumFujiaSX.HutiJilv) / 100f;
            CoD.JialiJilv += Fj(fj, EnumFujiaSX.JialiJilv) / 100f;
            //系数：擅长的系高，其余低
            CoD.XishuGao = 10 + CoD.ZiZhi + 3 * l + 20 * CoD.Zhuanshi;
            CoD.XishuDi = CoD.XishuGao / 2;
            // Zhujue bonuses count only for the player: zj is 1 for the player and 0 for everyone
            // else.
            float zj = CoD.IsPlayer ? 1f : 0f;
            // The school matching XishuType gets XishuGao and the others get XishuDi. The bonus
            // sum is truncated by the int cast.
            CoD.XishuQuanzhang = XishuOf(CoD, EnumXishuType.Quanzhang) + (int)(Fj(fj, EnumFujiaSX.XSQuanzhang) + zj * Fj(fj, EnumFujiaSX.ZhujueQuanzhang));
            CoD.XishuJian = XishuOf(CoD, EnumXishuType.Jian) + (int)(Fj(fj, EnumFujiaSX.XSJian) + zj * Fj(fj, EnumFujiaSX.ZhujueJian));
            CoD.XishuBingqi = XishuOf(CoD, EnumXishuType.Bingqi) + (int)(Fj(fj, EnumFujiaSX.XSBingqi) + zj * Fj(fj, EnumFujiaSX.ZhujueBingqi));
            CoD.XishuAndu = XishuOf(CoD, EnumXishuType.Andu) + (int)(Fj(fj, EnumFujiaSX.XSAndu) + zj * Fj(fj, EnumFujiaSX.ZhujueAndu));
            CoD.XishuZhitui = XishuOf(CoD, EnumXishuType.Zhitui) + (int)(Fj(fj, EnumFujiaSX.XSZhitui) + zj * Fj(fj, EnumFujiaSX.ZhujueZhitui));
            //招式威力：武功自身威力加威力类附加
            float weili = 0;
            foreach (SkillD s in new[] { CoD.ZBWuqi, CoD.ZBKongshou })
            {
                if (IsYou(s) && s.OriginWeili > 0)
                {
                    // For a skill at level 5 with OriginWeili 100, the base is 50; the generic and
                    // type-specific power bonuses are then added. The result is stored on the
                    // SkillD itself.
                    s.Weili = s.Level / 10f * s.OriginWeili + Fj(fj, EnumFujiaSX.Weili) + Fj(fj, EnumFujiaSX.Gongji) + Fj(fj, WeiliSXOf(s.Type));
                    weili += s.Weili;
                }
            }
            //转世加成
            float zs = 1f + 0.1f * CoD.Zhuanshi;
            // For example, hp 700 with Zhuanshi 2 gives a factor of 1.2, and with CoHPBi 0.5 the
            // result is 420. The floor of 1 keeps MaxHP positive even when CoHPBi is 0, and mana
            // ignores CoHPBi.
            CoD.MaxHP = Math.Max(1, (int)(hp * zs * CoHPBi));
            CoD.HP = CoD.MaxHP;
            CoD.MaxMana = (int)(mana * zs);
            CoD.Mana = CoD.MaxMana;
            CoD.Mingzhong = mingzhong;
            CoD.Zhaojia = zhaojia;
            CoD.Shanbi = shanbi;
            CoD.Baoji = baoji;
            CoD.Yubao = yubao;
            CoD.Sudu = sudu;
            CoD.Mianshang = mianshang;
            // With Pinzhi Purple (5), level 40 and Zhuanshi 1, SkillLimit is 3 + 5 + 2 + 1 = 11.
            CoD.SkillLimit = 3 + (int)CoD.Pinzhi + l / 20 + CoD.Zhuanshi;
            // Unlike the steps above, this reads ZBWeapon and ZBArmor without IsYou, so both must
            // be non-null here.
            CoD.Zhanli = (int)(CoD.MaxHP / 10f + CoD.MaxMana / 20f + (mingzhong + shanbi + zhaojia + baoji + yubao + sudu) / 5f + mianshang / 10f + weili / 5f
                + (CoD.XishuQuanzhang + CoD.XishuJian + CoD.XishuBingqi + CoD.XishuAndu + CoD.XishuZhitui) / 5f
                + CoD.ZBWeapon.MainShuxing + CoD.ZBArmor.MainShuxing);
        }

        /// <summary>
        /// 按NPC表一行生成人物；CoIsNPC 决定武功按NPC（满层）还是按经验。
        /// </summary>
        private RenD SCFromNPCRow(string CoZKey, bool CoIsNPC)
        {
            RenD _d = new RenD();
            _d.ZKey = CoZKey;
            // One connection serves every read and is closed before the skill and equipment
            // builders run.
            SQLiteHelper sh = new SQLiteHelper();
            ReadNPCInfo(sh, _d, CoZKey);
            _d.Name = sh.QueryString("NPC", "Name", CoZKey);
            _d.Pinzhi = (EnumPinzhi)Enum.Parse(typeof(EnumPinzhi), sh.QueryString("NPC", "Pinzhi", CoZKey));
            _d.XishuType = (EnumXishuType)Enum.Parse(typeof(EnumXishuType), sh.QueryString("NPC", "XishuType", CoZKey));
            _d.IsMan = sh.QueryBoolInt("NPC", "IsMan", CoZKey);
            _d.ZiZhi = sh.QueryInt("NPC", "ZiZhi", CoZKey);
            _d.Level = sh.QueryInt("NPC", "Level", CoZKey);
            string tianfu = sh.QueryString("NPC", "Tianfu", CoZKey);
            string skillS = sh.QueryString("NPC", "SkillS", CoZKey);
            string setS = sh.QueryString("NPC", "SetS", CoZKey);
            string weapon = sh.QueryString("NPC", "WeaponZKey", CoZKey);
            string armor = sh.QueryString("NPC", "ArmorZKey", CoZKey);
            sh.SQLiteClose();
            if (tianfu != "None")
            {
                _d.Tianfu = TianfuFun.GO.SCTianfuD(tianfu);
            }
            foreach (string s in SplitS(skillS, '|'))
            {
                string[] _k = s.Split('^');
                // Each skill entry is "key^level"; CoIsNPC decides how SkillFun builds it.
                _d.SkillList.Add(SkillFun.GO.SCSkillD(_k[0], int.Parse(_k[1]), CoIsNPC));
            }
            // NPC的装备等级随人物等级：每10级加1，最多15
            int _eLevel = Math.Min(15, 1 + _d.Level / 10);
            if (weapon != "None")
            {
                // Equipment level is 1 + level / 10, capped at 15. Level 37 gives 4, and level 150
                // is capped at 15.
                _d.ZBWeapon = EquipFun.GO.SCEquip(weapon, _eLevel);
                _d.ZBWeapon.IsOn = true;
            }
            if (armor != "None")
            {
                _d.ZBArmor = EquipFun.GO.SCEquip(armor, _eLevel);
                _d.ZBArmor.IsOn = true;
            }
            // SetZB indexes into SkillList, so it must run after the skills are added.
            SetZB(_d, setS);
            // All eight meridians are set to 0, so table-built characters get only the GetXueValue
            // bonus for 0.
            for (int i = 0; i < 8; i++)
            {
                _d.XueDic[(EnumXue)i] = 0;
            }
            RefreshRenD(_d, 1f);
            return _d;
        }

        /// <summary>
        /// 解析人物串 zkey,name,sex,pinzhi,xishuType,level,exp,zizhi,tianfu,zhuanshi,skills,setS,weapon,armor,xue。
        /// </summary>
        private RenD SCFromRenS(string CoS)
        {
            // Fields are split on ',', so no field may contain a comma. The string needs at least
            // 15 parts, or reading a[14] throws.
            string[] a = CoS.Split(',');
            RenD _d = new RenD();
            _d.ZKey = a[0];
            _d.Name = a[1];
            // Only "M" means male; any other value means female.
            _d.IsMan = a[2] == "M";
            _d.Pinzhi = (EnumPinzhi)Enum.Parse(typeof(EnumPinzhi), a[3]);
            // XishuType arrives here as a number, whereas the NPC table gives it by name.
            _d.XishuType = (EnumXishuType)int.Parse(a[4]);
            _d.Level = int.Parse(a[5]);
            _d.EXP = int.Parse(a[6]);
            _d.ZiZhi = int.Parse(a[7]);
            if (a[8] != "None")
            {
                _d.Tianfu = TianfuFun.GO.SCTianfuD(a[8]);
            }
            _d.Zhuanshi = int.Parse(a[9]);
            _d.IsPlayer = _d.ZKey == "Player";
            if (_d.IsPlayer)
            {
                // 掌门头像与模型按性别和擅长系
                _d.PICZKey = _d.MoxingZKey = GetZhujueZKey(_d.IsMan, _d.XishuType);
            }
            else
            {
                // 同一NPC的第二个弟子是 "key_2"，查表用 '_' 前的部分
                string _npc = _d.ZKey.Split('_')[0];
                SQLiteHelper sh = new SQLiteHelper();
                // Here the table lookup uses the base key, so "A_2" reads row "A".
                ReadNPCInfo(sh, _d, _npc);
                sh.SQLiteClose();
            }
            foreach (string s in SplitS(a[10], ';'))
            {
                _d.SkillList.Add(SkillFun.GO.SCSkillDFromS(s));
            }
            // SetZB runs after the skills are added, because its indexes point into SkillList.
            SetZB(_d, a[11]);
            _d.ZBWeapon = EquipFromS(a[12]);
            _d.ZBArmor = EquipFromS(a[13]);
            string[] xue = a[14].Split(';');
            for (int i = 0; i < 8; i++)
            {
                // Missing or empty entries become 0. For example, "3;;5" gives Dumai 3, Renmai 0,
                // Chongmai 5, and 0 for the rest.
                _d.XueDic[(EnumXue)i] = i < xue.Length && xue[i].Length > 0 ? int.Parse(xue[i]) : 0;
            }
            RefreshRenD(_d, 1f);
            return _d;
        }

        /// <summary>
        /// 表里的描述、头像、模型
        /// </summary>
        private void ReadNPCInfo(SQLiteHelper CoSH, RenD CoD, string CoZKey)
        {
            CoD.Description = CoSH.QueryString("NPC", "Description", CoZKey);
            CoD.PICZKey = CoSH.QueryString("NPC", "PICZKey", CoZKey);
            CoD.MoxingZKey = CoSH.QueryString("NPC", "MoxingZKey", CoZKey);
        }

        /// <summary>
        /// 按 SetS（5个下标，-1为空）装备内功、轻功、特技、武器功夫、空手功夫
        /// </summary>
        private void SetZB(RenD CoD, string CoSetS)
        {
            // For example, "0;2;-1;1" equips SkillList[0] and [2], leaves Teji empty, equips [1],
            // and leaves Kongshou empty because there is no fifth entry. Out-of-range or
            // unparsable indexes also leave a slot empty, and every empty slot gets a fresh
            // SkillD.
            string[] a = CoSetS.Split(';');
            SkillD[] zb = new SkillD[5];
            for (int i = 0; i < 5; i++)
            {
                int n;
                if (i >= a.Length || !int.TryParse(a[i], out n))
                {
                    n = -1;
                }
                zb[i] = n >= 0 && n < CoD.SkillList.Count ? CoD.SkillList[n] : new SkillD();
            }
            CoD.ZBNeigong = zb[0];
            CoD.ZBQinggong = zb[1];
            CoD.ZBTeji = zb[2];
            CoD.ZBWuqi = zb[3];
            CoD.ZBKongshou = zb[4];
        }

        private EquipD EquipFromS(string CoS)
        {
            // "None" or empty gives a blank EquipD. Otherwise the text is "key^level" and the item
            // is marked as worn.
            if (CoS == "None" || CoS.Length == 0)
            {
                return new EquipD();
            }
            string[] a = CoS.Split('^');
            EquipD e = EquipFun.GO.SCEquip(a[0], int.Parse(a[1]));
            e.IsOn = true;
            return e;
        }

        /// <summary>
        /// 掌门资源名：性别 × 擅长系（拳掌、剑、兵器、暗毒、指腿）
        /// </summary>
        private string GetZhujueZKey(bool CoIsMan, EnumXishuType CoX)
        {
            string[] nan = { "ZJNanquan", "ZJNanjian", "ZJNandao", "ZJNananqi", "ZJNanzhi" };
            string[] nv = { "ZJNvquan", "ZJNvjian", "ZJNvgun", "ZJNvanqi", "ZJNvzhi" };
            // None falls back to index 0, and the index follows EnumXishuType order. A female Jian
            // (1) gives "ZJNvjian".
            int i = CoX == EnumXishuType.None ? 0 : (int)CoX;
            return CoIsMan ? nan[i] : nv[i];
        }

        private int XishuOf(RenD CoD, EnumXishuType CoX)
        {
            return CoD.XishuType == CoX ? CoD.XishuGao : CoD.XishuDi;
        }

        private EnumFujiaSX WeiliSXOf(EnumSkillType CoT)
        {
            switch (CoT)
            {
                case EnumSkillType.Jian: return EnumFujiaSX.WeiliJian;
                case EnumSkillType.Bingqi: return EnumFujiaSX.WeiliBingqi;
                case EnumSkillType.Andu: return EnumFujiaSX.WeiliAndu;
                case EnumSkillType.Quanzhang: return EnumFujiaSX.WeiliQuanzhang;
                case EnumSkillType.Zhitui: return EnumFujiaSX.WeiliZhitui;
            }
            // Other skill types map to None, which adds nothing unless some bonus happens to use
            // that key.
            return EnumFujiaSX.None;
        }

        private bool IsYou(SkillD CoS)
        {
            // Counts as equipped only when the object exists and its ZKey is non-empty.
            return CoS != null && CoS.ZKey.Length > 0;
        }

        private bool IsYou(EquipD CoE)
        {
            return CoE != null && CoE.ZKey.Length > 0;
        }

        private void AddFujia(Dictionary<EnumFujiaSX, float> CoTo, Dictionary<EnumFujiaSX, float> CoFrom)
        {
            foreach (KeyValuePair<EnumFujiaSX, float> kv in CoFrom)
            {
                // Bonuses under the same key add up across sources.
                CoTo[kv.Key] = Fj(CoTo, kv.Key) + kv.Value;
            }
        }

        private float Fj(Dictionary<EnumFujiaSX, float> CoDic, EnumFujiaSX CoK)
        {
            float v;
            // A missing key reads as 0, so callers need no presence check.
            return CoDic.TryGetValue(CoK, out v) ? v : 0f;
        }

        /// <summary>
        /// 拆分列表串；CoKeepEmpty 为假时去掉空项（"" 即空列表）
        /// </summary>
        private static string[] SplitS(JsonData CoJ, char CoC, bool CoKeepEmpty)
        {
            string s = CoJ.ToString();
            // With CoKeepEmpty true, "1||2" gives "1", "", "2" and keeps positions. With false it
            // gives "1", "2", and "None" gives nothing.
            return CoKeepEmpty ? s.Split(CoC) : SplitS(s, CoC);
        }

        private static string[] SplitS(string CoS, char CoC)
        {
            return CoS == "None" ? new string[0] : CoS.Split(new[] { CoC }, StringSplitOptions.RemoveEmptyEntries);
        }

        #region unity
        public static RenFun GO { get; private set; }
        static RenFun()
        {
            // The static constructor creates the single shared instance before GO is first used.
            GO = new RenFun();
        }
        #endregion
    }
}
