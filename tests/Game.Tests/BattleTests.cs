// J49 battle, J50 special-move tap game, J51 JumpJumpJump, J52 guide, J53 dialogue, J54 notices, J56 stat dump.
// FightHost builds the battle scene as its scene holds it (other tests may run a real fight with it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using EvlaVia;
using SnazzlebotTools.ENPCHealthBars;
using TalroDor.JumpJumpJump;
using TalroDor.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The battle scene as its scene holds it. Build(smf) fills the FightScene that SMF holds (fighter slots,
    /// turn-bar and log templates, the tap game) and registers a fighter model prefab at "JiaosePrefabs/" +
    /// MoxingZKey for every model the data names (NPC table and the leader models): OnFightRen, Animator and
    /// ENPCHealthBar, whose "Putong"/"Spell" triggers call OnFightRen.Putong/Spell after HitDelay seconds, as
    /// the clips do. Then set LinS.FightInfo, call SMF.EnterFight() and RunToEnd(). Stable API.
    /// </summary>
    internal static class FightHost
    {
        /// <summary>Seconds from an attack trigger to its hit event.</summary>
        public const float HitDelay = 0.4f;

        /// <summary>Fills SMF's FightScene and registers the fighter models; returns the FightScene.</summary>
        public static FightScene Build(SceneManagerFun smf)
        {
            // Each quoted VALUES tuple in NPC.sql contributes its sixth field as a model key. A
            // row whose first six fields are not all single-quoted strings does not match the
            // pattern and adds no key.
            string npc = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "NPC.sql"));
            IEnumerable<string> keys = Regex.Matches(npc, @"VALUES \('[^']*', '[^']*', '[^']*', '[^']*', '[^']*', '([^']*)'")
                .Select(m => m.Groups[1].Value);
            // Adds the leader models: five weapon keys for each prefix, with "dao" for ZJNan and
            // "gun" for ZJNv. For example, ZJNan gives ZJNanquan, ZJNanjian, ZJNandao, ZJNananqi
            // and ZJNanzhi. keys stays lazy until the loop below. Each batch keeps its own prefix
            // because a foreach variable is a fresh capture on every pass.
            foreach (string sex in new[] { "ZJNan", "ZJNv" })
            {
                keys = keys.Concat(new[] { "quan", "jian", sex == "ZJNan" ? "dao" : "gun", "anqi", "zhi" }.Select(k => sex + k));
            }
            // Distinct keeps a key named by several rows, or by both the table and the leader
            // list, from being built and registered twice.
            foreach (string k in keys.Distinct())
            {
                // The model starts inactive with no parent. It is switched on only after its
                // Animator, health bar, OnFightRen, "HealthBar" child and both hit events are in
                // place.
                GameObject m = Template(k, null);
                Animator a = m.AddComponent<Animator>();
                m.AddComponent<ENPCHealthBar>();
                m.AddComponent<OnFightRen>();
                Part<Transform>(m.transform, "HealthBar");
                StandIn.SetAnimationEvent(a, "Putong", "Putong", HitDelay);
                StandIn.SetAnimationEvent(a, "Spell", "Spell", HitDelay);
                StandIn.RegisterPrefab(LinS.RenMoxing + k, m);
                m.SetActive(true);
            }

            FightScene fs = smf.FightScene;
            Transform t = fs.transform;
            // Fresh lists, so objects left from a scene built earlier are not carried into this
            // fight.
            fs._allOB = new List<GameObject>();
            fs._ROBFangList = new List<GameObject>();
            // 站位：己方在左，敌方在右；出手时走到对方身前
            fs.PVList = Slots(t, "PV", -6f);
            fs.DVList = Slots(t, "DV", 6f);
            fs.PDiVList = Slots(t, "PDiV", -3f);
            fs.DDiVList = Slots(t, "DDiV", 3f);
            // With no play on awake and no looping, isPlaying on these effects in the J50 tests
            // reads the tap game's outcome rather than a start-up or repeating play.
            foreach (ParticleSystem p in new[] { fs.FTXChenggong, fs.FTXShibai })
            {
                ParticleSystem.MainModule mm = p.main;
                mm.playOnAwake = false;
                mm.loop = false;
            }

            // Turn-bar entry template. Its two frames tell player entries from foe entries, and
            // XingdongOKOB marks an entry that has acted.
            GameObject xd = Template("TempXDOne", t);
            OnTempXingdongOne x = xd.AddComponent<OnTempXingdongOne>();
            x.MeIcon = Part<Image>(xd.transform, "MeIcon");
            x.KuangMeOB = Part<Transform>(xd.transform, "KuangMeOB").gameObject;
            x.KuangDiOB = Part<Transform>(xd.transform, "KuangDiOB").gameObject;
            x.XingdongOKOB = Part<Transform>(xd.transform, "XingdongOKOB").gameObject;
            fs.TempXDOne = xd;
            fs.TempFightChatOne = Template("TempFightChatOne", t);
            fs.TempFightChatOne.AddComponent<Text>();

            // 绝招画图：12个位置，绿/红图标模板
            GameObject hua = Template("HuaOB", t);
            FightTouch ft = hua.AddComponent<FightTouch>();
            ft.FightScene = fs;
            // Twelve positions, Weizhi0 to Weizhi11. Icons reads the icon placed under each one.
            ft.WeizhiList = Enumerable.Range(0, 12).Select(i => Part<Transform>(hua.transform, "Weizhi" + i)).ToList();
            ft.LvOB = Template("LvOB", hua.transform);
            ft.LvOB.AddComponent<OnFightTouchIcon>();
            ft.RedOB = Template("RedOB", hua.transform);
            // The red icon carries IsNoTouch. Tap skips it, and the J50 red-tap test presses it to
            // fail the move.
            ft.RedOB.AddComponent<OnFightTouchIcon>().IsNoTouch = true;
            ft.FTXLvOB = Template("FTXLvOB", hua.transform);
            ft.FTXRedOB = Template("FTXRedOB", hua.transform);
            ft.TRenGongName = Part<Text>(hua.transform, "TRenGongName");
            ft.TJinengName = Part<Text>(hua.transform, "TJinengName");
            ft.TJuezhaoName = Part<Text>(hua.transform, "TJuezhaoName");
            ft.SliderTime = Part<Slider>(hua.transform, "SliderTime");
            fs.HuaOB = hua;
            return fs;
        }

        /// <summary>Frames (0.1 s each), playing the user's part (Tap), until SMF.FightHui has run; false if maxFrames ran out.</summary>
        public static bool RunToEnd(int maxFrames = 6000)
        {
            // Tap runs only while LinS.IsInFight holds, because of the short-circuit. Since Tap
            // always returns true, the run stops only when the fight is over or the frames run
            // out. The default of 6000 frames at 0.1 s is 600 simulated seconds.
            return StandIn.RunUntil(() => !LinS.IsInFight || !Tap(), maxFrames, 0.1f);
        }

        /// <summary>
        /// The user's part of a player-side special move: "OK" on the teaching overlay, then every green icon of
        /// the tap game. Always true (a RunUntil step).
        /// </summary>
        public static bool Tap()
        {
            // SMF is looked up by its object name on every call, so this works as a RunUntil step
            // without keeping a reference.
            FightScene fs = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>().FightScene;
            // Each call does one thing. While the teaching overlay is shown, it only presses OK.
            // Green icons are tapped on a later frame, once HuaOB is active.
            if (fs.TouchTeachOB.activeInHierarchy)
            {
                fs.BtnTouchTeachOK();
            }
            else if (fs.HuaOB.activeInHierarchy)
            {
                // All green icons are pressed within one frame. The red one is left alone.
                foreach (OnFightTouchIcon i in Icons(fs).Where(i => !i.IsNoTouch))
                {
                    i.BtnMe();
                }
            }
            return true;
        }

        /// <summary>The icons the tap game has placed.</summary>
        public static List<OnFightTouchIcon> Icons(FightScene fs)
        {
            // A position can hold several children, so the newest (last) child is taken as its
            // icon. Positions that are empty, or whose last child has no OnFightTouchIcon, are
            // left out.
            return fs.HuaOB.GetComponent<FightTouch>().WeizhiList.Where(w => w.childCount > 0)
                .Select(w => w.GetChild(w.childCount - 1).GetComponent<OnFightTouchIcon>()).Where(i => i != null).ToList();
        }

        /// <summary>The live model of a fighter in the running fight.</summary>
        public static OnFightRen Model(RenD who)
        {
            // First throws InvalidOperationException when no live model carries that RenD, for
            // example before EnterFight or once the fight's models are gone.
            return UnityEngine.Object.FindObjectsOfType<OnFightRen>().First(r => r.MeRenD == who);
        }

        /// <summary>
        /// Six slots named name0..name5, each placed at (x, 0, 2·i). For example, Slots(t, "PV",
        /// −6) puts PV3 at (−6, 0, 6).
        /// </summary>
        static List<Transform> Slots(Transform parent, string name, float x)
        {
            return Enumerable.Range(0, 6).Select(i =>
            {
                Transform s = Part<Transform>(parent, name + i);
                s.position = new Vector3(x, 0f, 2f * i);
                return s;
            }).ToList();
        }

        /// <summary>
        /// The object is created inactive so that it can serve as a template or prefab. SetParent
        /// with false keeps its local position unchanged under the parent.
        /// </summary>
        internal static GameObject Template(string name, Transform parent)
        {
            GameObject g = new GameObject(name);
            g.SetActive(false);
            if (parent != null)
            {
                g.transform.SetParent(parent, false);
            }
            return g;
        }

        /// <summary>
        /// GetComponent is tried first because every GameObject already has a Transform, so
        /// Part&lt;Transform&gt; returns that Transform instead of adding a second one. The part is
        /// created active, but it stays inactive in the hierarchy under an inactive parent.
        /// </summary>
        internal static T Part<T>(Transform parent, string name) where T : Component
        {
            GameObject g = new GameObject(name);
            g.transform.SetParent(parent, false);
            return g.GetComponent<T>() ?? g.AddComponent<T>();
        }
    }

    public class BattleTests
    {
        #region 战斗
        /// <summary>A fresh world with SMF and the battle scene; sect level 20 (no low-level help), guide done.</summary>
        static SceneManagerFun World()
        {
            // The world is reset before SMF is built, so state from an earlier test is not carried
            // into the new SMF or fight scene.
            Host.Reset();
            SceneManagerFun smf = Host.BuildSMF();
            FightHost.Build(smf);
            LinS.NewbieI = 99;
            LinS.MenpaiLevel = 20;
            // The Henglian building level is pinned to 0 for every fight these helpers start.
            LinS.JianzhuLevelDic[EnumJianzhu.Henglian] = 0;
            return smf;
        }

        /// <summary>A fighter from a fighter string: no gear, aptitude 10, skills "key^exp;..." with setS.</summary>
        static RenD Ren(bool playerSide, string zkey, string name, int level, string pinzhi = "White", string skills = "", string setS = "-1;-1;-1;-1;-1")
        {
            // Fields in order: key, name, "M", quality, 0, level, 1, aptitude 10, None, 0, skills,
            // setS, None, None and eight zeros. For example, Ren(true, "Player", "甲", 12) gives
            // "Player,甲,M,White,0,12,1,10,None,0,,-1;-1;-1;-1;-1,None,None,0;0;0;0;0;0;0;0".
            string s = string.Join(",", zkey, name, "M", pinzhi, "0", level, "1", "10", "None", "0", skills, setS, "None", "None", "0;0;0;0;0;0;0;0");
            // Player-side fighters are built by SCPlayerDiziFromS, and foes by SCLunjianDiFromS.
            return playerSide ? RenFun.GO.SCPlayerDiziFromS(s, true, null) : RenFun.GO.SCLunjianDiFromS(s, null);
        }

        static FightScene Fight(SceneManagerFun smf, EnumFightType type, RenD[] p, params RenD[] d)
        {
            // FightInfo is replaced before EnterFight reads it, so each fight starts with only the
            // sides passed here.
            LinS.FightInfo = new FightInfo { FightType = type };
            LinS.FightInfo.PList.AddRange(p);
            LinS.FightInfo.DList.AddRange(d);
            smf.EnterFight();
            return smf.FightScene;
        }

        static void Buffs(RenD who, params EnumBuff[] buffs)
        {
            foreach (EnumBuff b in buffs)
            {
                // 整场不退
                BuffD buff = BuffFun.GO.SCBuffD(b);
                buff.ChixuHuihe = 99;
                FightHost.Model(who).MeAddBuff(buff);
            }
        }

        static List<Text> Log(FightScene fs)
        {
            // Log lines are the live Text children under DCParentTS, oldest first, so Last() is
            // the newest line.
            return Kids<Text>(fs.DCParentTS);
        }

        /// <summary>Live, active children of a parent carrying T.</summary>
        static List<T> Kids<T>(Transform parent) where T : Component => JianghuScene.Kids<T>(parent);

        static IReadOnlyList<string> Triggers(RenD who)
        {
            // The trigger names the Animator has received, in order. The tests count turns and
            // tell plain hits ("Putong") from special moves ("Spell") by this list.
            return FightHost.Model(who).GetComponent<Animator>().Triggers;
        }

        /// <summary>One plain hit of 甲 (level 12, acts first; a bare-hand skill "key^exp" if given) on 乙 (level 10), under the given buffs: damage, log colour.</summary>
        static (int, Color) FirstHit(SceneManagerFun smf, EnumBuff[] gong, EnumBuff[] fang, EnumFightType type = EnumFightType.None, string teji = null, string kongshou = null)
        {
            // When a bare-hand skill is given, it becomes skill 0 and setS places it in the fifth
            // slot. For example, kongshou "SQuanzhang3^0" gives setS "-1;-1;-1;-1;0". Without one,
            // every slot is −1.
            RenD p = Ren(true, "Player", "甲", 12, "White", kongshou ?? "", kongshou == null ? "-1;-1;-1;-1;-1" : "-1;-1;-1;-1;0"), d = Ren(false, "WDaotong", "乙", 10);
            FightScene fs = Fight(smf, type, new[] { p }, d);
            if (teji != null)
            {
                p.ZBTeji = SkillFun.GO.SCSkillD(teji);
            }
            Buffs(p, gong);
            Buffs(d, fang);
            // Up to 100 frames of 0.1 s, stopping on the first damage to 乙, which is 甲's opening
            // hit.
            Assert.True(StandIn.RunUntil(() => d.HP < d.MaxHP, 100, 0.1f));
            // Read at once, while the hit's line is still the newest.
            Color c = Log(fs).Last().color;
            // As J49_NextFightStartsFreshAtItsFastest shows, F4 ends a fight as a win and F5 as a
            // loss. RunToEnd(5) gives the fight five frames to wind down.
            StandIn.PressKey(KeyCode.F5);
            Assert.True(FightHost.RunToEnd(5));
            // Damage is the HP lost from full. The log colour is rebuilt with alpha 1, so a faded
            // line still compares by its RGB.
            return (d.MaxHP - d.HP, new Color(c.r, c.g, c.b));
        }

        static Color TY(EnumTYColor c)
        {
            return ZFun.GO.GetTYColor(c);
        }

        [Fact]
        public void J49_BattleFromFightInfoToItsResult()
        {
            SceneManagerFun smf = Host.LoggedIn();
            FightHost.Build(smf);
            // 进入江湖（1035 给满精力），在野怪区击杀
            Assert.Equal(1, Host.Call(1035, Host.Param("RenZKey", "Player")).Get<int>("SFanhui"));
            // Starting from 100 lets the end of the test see the 10-point deduction as 90.
            LinS.FBPilaoI = 100;
            RenD me = RenFun.PlayerD, di = RenFun.GO.SCNPCRenD("WDaotong");
            LinS.InJHDiziD = me;
            // Copper is read before the fight, so the win reward can be checked as a difference.
            int tongqian = LinS.Tongqian;
            FightScene fs = Fight(smf, EnumFightType.Jisha, new[] { me }, di);

            // 行动条按速度排，己方红框、敌方蓝框；先手出手后打上已行动
            List<OnTempXingdongOne> bar = Kids<OnTempXingdongOne>(fs.XDParentTS);
            // Entries come ordered by speed, fastest first.
            Assert.Equal(new[] { me, di }.OrderByDescending(r => r.Sudu), bar.Select(b => b.MeRenD));
            // For each entry, KuangMeOB is on and KuangDiOB off exactly when the entry belongs to
            // the player.
            Assert.Equal(bar.Select(b => b.MeRenD == me), bar.Select(b => b.KuangMeOB.activeSelf && !b.KuangDiOB.activeSelf));
            // Tap is the first operand and always true, so the player's part is played on every
            // frame of the wait. The wait ends when the slower fighter records its first trigger.
            Assert.True(StandIn.RunUntil(() => FightHost.Tap() && Triggers(bar[1].MeRenD).Count == 1, 100, 0.1f));
            Assert.Equal(new[] { true, false }, Kids<OnTempXingdongOne>(fs.XDParentTS).Select(b => b.IsMeXDOK));

            // 切到 2.5 倍速：记住，下一招动作按此速度
            fs.ToFSudu1.isOn = false;
            fs.ToFSudu2.isOn = true;
            fs.ToChangeSudu();
            Assert.Equal((2.5f, 2), (LinS.FightSudu, PlayerPrefs.GetInt("DBDZM1FightSudu")));
            // bar[0] is the faster fighter. Its second trigger is the first move made after the
            // speed change.
            RenD next = bar[0].MeRenD;
            Assert.True(StandIn.RunUntil(() => FightHost.Tap() && Triggers(next).Count == 2, 100, 0.1f));
            Assert.Equal(2.5f, FightHost.Model(next).GetComponent<Animator>().speed);
            // The test uses the default 6000 frames here, since no key is pressed to end the
            // fight.
            Assert.True(FightHost.RunToEnd());
            Assert.True(me.HP <= 0 || di.HP <= 0);
            Assert.Equal(di.HP <= 0, LinS.FightInfo.IsPlayerWin);
            // 这一场的战斗场景已收起销毁
            Assert.True(fs == null && !smf.FightScene.gameObject.activeSelf);
            // 击杀结果 1086：扣10精力，胜则得铜钱 5级×20
            Assert.True(StandIn.RunUntil(() => LinS.FBPilaoI == 90));
            Assert.Equal(tongqian + (LinS.FightInfo.IsPlayerWin ? 100 : 0), LinS.Tongqian);
        }

        [Fact]
        public void J49_NextFightStartsFreshAtItsFastest()
        {
            SceneManagerFun smf = World();
            // 甲 at level 12 faces two foes, at levels 11 and 10.
            RenD a = Ren(true, "Player", "甲", 12), b = Ren(false, "WDaotong", "乙", 11), c = Ren(false, "WHdh", "丙", 10);
            Fight(smf, EnumFightType.None, new[] { a }, b, c);
            Assert.True(StandIn.RunUntil(() => Triggers(c).Count == 1, 200, 0.1f));
            StandIn.PressKey(KeyCode.F4);
            Assert.True(FightHost.RunToEnd(5));
            Assert.True(LinS.FightInfo.IsPlayerWin);

            // 下一场只有自己的两人，由最快的先出手；记住的 2.5 倍速
            PlayerPrefs.SetInt("DBDZM1FightSudu", 2);
            RenD x = Ren(true, "Player", "丁", 10), y = Ren(false, "WDaotong", "戊", 12);
            FightScene fs = Fight(smf, EnumFightType.None, new[] { x }, y);
            // _allOB holds only the new fight's two models, player first. The previous fight's
            // three are gone, as the count of live OnFightRen confirms.
            Assert.Equal(new[] { x, y }, fs._allOB.Select(o => o.GetComponent<OnFightRen>().MeRenD));
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<OnFightRen>().Length);
            Assert.True(fs.ToFSudu2.isOn && !fs.ToFSudu1.isOn && LinS.FightSudu == 2.5f);
            // Both fighters start at full HP and mana.
            Assert.Equal((x.MaxHP, x.MaxMana), (x.HP, x.Mana));
            // The wait stops at the very first trigger of either fighter, and that trigger has to
            // be the level-12 foe's.
            Assert.True(StandIn.RunUntil(() => Triggers(y).Count + Triggers(x).Count == 1, 100, 0.1f));
            Assert.Single(Triggers(y));
            StandIn.PressKey(KeyCode.F5);
            Assert.True(FightHost.RunToEnd(5));
            Assert.False(LinS.FightInfo.IsPlayerWin);
        }

        [Fact]
        public void J49_HitThenCritOrParryThenDamage()
        {
            SceneManagerFun smf = World();
            // 无武功：160 × 0.7（相关）× (1 − 50/3000)（乙免伤）× 0.7 = 77；暴击 ×1.6；招架 ×0.65
            Assert.Equal((77, TY(EnumTYColor.Red)), FirstHit(smf, new[] { EnumBuff.BiZhong, EnumBuff.Mishi }, new[] { EnumBuff.Wuli }));
            Assert.Equal((123, TY(EnumTYColor.Red)), FirstHit(smf, new[] { EnumBuff.BiZhong, EnumBuff.BiBao }, new[] { EnumBuff.Wuli }));
            Assert.Equal((50, TY(EnumTYColor.Cyan)), FirstHit(smf, new[] { EnumBuff.BiZhong, EnumBuff.Mishi }, new[] { EnumBuff.BiZhaojia }));
            // 失势胜过必暴，无力胜过必招架
            Assert.Equal(77, FirstHit(smf, new[] { EnumBuff.BiZhong, EnumBuff.BiBao, EnumBuff.Mishi }, new[] { EnumBuff.BiZhaojia, EnumBuff.Wuli }).Item1);
            // 暴击时不再判招架
            Assert.Equal(123, FirstHit(smf, new[] { EnumBuff.BiZhong, EnumBuff.BiBao }, new[] { EnumBuff.BiZhaojia }).Item1);
            // 特技【左右互搏】出手伤害提高15%
            Assert.Equal(88, FirstHit(smf, new[] { EnumBuff.BiZhong, EnumBuff.Mishi }, new[] { EnumBuff.Wuli }, EnumFightType.None, "THubo").Item1);
            // 1级上乘拳掌【大力金刚掌】：威力 1600/10 + 附加 6，无趁手兵器 ×0.7，再乘甲乙拳掌系数之比，不比空手的 77 弱
            Assert.Equal(94, FirstHit(smf, new[] { EnumBuff.BiZhong, EnumBuff.Mishi }, new[] { EnumBuff.Wuli }, EnumFightType.None, null, "SQuanzhang3^0").Item1);
            // 门派3级：伤害 ×0.7 = 53，一般战斗里己方一击至少约120，江湖路等不帮
            LinS.MenpaiLevel = 3;
            Assert.InRange(FirstHit(smf, new[] { EnumBuff.BiZhong, EnumBuff.Mishi }, new[] { EnumBuff.Wuli }).Item1, 115, 125);
            Assert.Equal(53, FirstHit(smf, new[] { EnumBuff.BiZhong, EnumBuff.Mishi }, new[] { EnumBuff.Wuli }, EnumFightType.Jianghul).Item1);
        }

        [Fact]
        public void J49_SpecialMovesComeOnTheirTurnAndBuffsHold()
        {
            SceneManagerFun smf = World();
            // 紫色每3回合一次绝招：乙第3回合施【迷魂香】（全体减益：昏迷），甲昏迷期间失去回合
            RenD p = Ren(true, "Player", "甲", 12), d = Ren(false, "WDaotong", "乙", 10, "Purple", "SNeigong1^200;SAndu2^2000", "0;-1;-1;1;-1");
            FightScene fs = Fight(smf, EnumFightType.None, new[] { p }, d);
            // Setting the Jiali chance to 0 right after entry keeps 乙's move sequence fixed, so
            // the exact trigger list below holds.
            d.JialiJilv = 0;
            Buffs(d, EnumBuff.BiZhong);
            // When 乙 has made five moves, 甲 has made only three, because 甲 loses turns while
            // stunned.
            Assert.True(StandIn.RunUntil(() => Triggers(d).Count == 5, 400, 0.1f));
            Assert.Equal(new[] { "Putong", "Putong", "Spell", "Putong", "Putong" }, Triggers(d));
            Assert.Equal(3, Triggers(p).Count);
            Assert.Contains(Log(fs), l => l.text.StartsWith("乙袖中飘出一缕【迷魂香】"));
            Assert.Contains(FightHost.Model(p).MeBuffList, b => b.Buff == EnumBuff.Hunmi);
            // 昏迷到期后甲又出手
            Assert.True(StandIn.RunUntil(() => Triggers(p).Count == 4, 400, 0.1f));
            Assert.DoesNotContain(FightHost.Model(p).MeBuffList, b => b.Buff == EnumBuff.Hunmi);
            StandIn.PressKey(KeyCode.F4);
            Assert.True(FightHost.RunToEnd(5));

            // 回复绝招【调息归元】：给己方血最少者（乙自己）回最大血量的两成
            RenD d2 = Ren(false, "WDaotong", "乙", 10, "Purple", "SNeigong1^200;SQuanzhang2^2000", "0;-1;-1;1;-1");
            p = Ren(true, "Player", "甲", 12);
            fs = Fight(smf, EnumFightType.None, new[] { p }, d2);
            d2.JialiJilv = 0;
            Assert.True(StandIn.RunUntil(() => Triggers(d2).Count == 3, 400, 0.1f));
            int hp = d2.HP;
            // The heal lands HitDelay after the Spell trigger, so the test waits for HP to change
            // before checking it.
            Assert.True(StandIn.RunUntil(() => d2.HP != hp, 20, 0.1f));
            // The heal is a fifth of max HP, truncated and capped at max HP. For example, with
            // MaxHP 500 and HP 420, min(500, 420 + 100) gives 500.
            Assert.Equal(Math.Min(d2.MaxHP, hp + (int)(d2.MaxHP * 0.2f)), d2.HP);
            Assert.Equal("乙收掌调息，【调息归元】，伤势好了大半。", Log(fs).Last().text);
            StandIn.PressKey(KeyCode.F4);
            Assert.True(FightHost.RunToEnd(5));

            // 全体绝招【横扫千军】：各人按自身算伤，身负【九劫之身】的丙受伤更重
            RenD d3 = Ren(false, "WDaotong", "乙", 10, "Purple", "SNeigong1^200;SBingqi2^2000", "0;-1;-1;1;-1");
            RenD p3 = Ren(true, "Player", "甲", 10), q3 = Ren(true, "WDaotong", "丙", 10);
            fs = Fight(smf, EnumFightType.None, new[] { p3, q3 }, d3);
            d3.JialiJilv = 0;
            q3.ZBTeji = SkillFun.GO.SCSkillD("TJiujie");
            // The Wuli buffs on both targets and BiZhong/Mishi on 乙 match the plain-hit setup of
            // J49_HitThenCritOrParryThenDamage. The two targets then differ only by 丙's TJiujie.
            Buffs(d3, EnumBuff.BiZhong, EnumBuff.Mishi);
            Buffs(p3, EnumBuff.Wuli);
            Buffs(q3, EnumBuff.Wuli);
            Assert.True(StandIn.RunUntil(() => Triggers(d3).Count == 3, 400, 0.1f));
            Assert.Equal("Spell", Triggers(d3).Last());
            (int p, int q) before = (p3.HP, q3.HP);
            Assert.True(StandIn.RunUntil(() => p3.HP != before.p && q3.HP != before.q, 20, 0.1f));
            // The message shows both losses when the comparison fails.
            Assert.True(before.q - q3.HP > before.p - p3.HP, (before.q - q3.HP) + " vs " + (before.p - p3.HP));
            StandIn.PressKey(KeyCode.F4);
            Assert.True(FightHost.RunToEnd(5));

            // 【凌空步】必闪：乙一下也不被普通攻击打中
            RenD p4 = Ren(true, "Player", "甲", 12), d4 = Ren(false, "WDaotong", "乙", 10);
            Fight(smf, EnumFightType.None, new[] { p4 }, d4);
            Buffs(d4, EnumBuff.BiShan);
            // Six attacks by 甲 leave 乙 at full HP.
            Assert.True(StandIn.RunUntil(() => Triggers(p4).Count == 6, 400, 0.1f));
            Assert.Equal(d4.MaxHP, d4.HP);
        }
        #endregion

        #region 绝招画图
        /// <summary>
        /// 甲 (purple: a special move every 3rd turn; sword level 9: tap difficulty 2 + 9/3 = 5) against the faster
        /// 乙, so that 甲's chance of a Jiali move is set to 0 before 甲's first turn.
        /// </summary>
        static (FightScene, RenD, RenD) JuezhaoFight(SceneManagerFun smf)
        {
            RenD p = Ren(true, "Player", "甲", 12, "Purple", "SNeigong1^200;SJian1^8000", "0;-1;-1;1;-1"), d = Ren(false, "WDaotong", "乙", 13);
            FightScene fs = Fight(smf, EnumFightType.None, new[] { p }, d);
            p.JialiJilv = 0;
            return (fs, p, d);
        }

        [Fact]
        public void J50_PlayerSpecialMoveIsTaughtThenTappedIn()
        {
            SceneManagerFun smf = World();
            (FightScene fs, RenD p, RenD d) = JuezhaoFight(smf);
            // 第3回合：首次绝招先出教学，回合停住
            Assert.True(StandIn.RunUntil(() => fs.TouchTeachOB.activeSelf, 300, 0.1f));
            // Three more seconds pass without any move, so the turn really is held. The teaching
            // count is already 1, and the tap game has not opened yet.
            StandIn.Frames(30, 0.1f);
            Assert.Equal((2, 3, 1, false), (Triggers(p).Count, Triggers(d).Count, PlayerPrefs.GetInt("DBDZM1FightTS"), fs.HuaOB.activeSelf));
            fs.BtnTouchTeachOK();

            FightTouch ft = fs.HuaOB.GetComponent<FightTouch>();
            List<OnFightTouchIcon> icons = FightHost.Icons(fs);
            // This fight shows four green icons and one red.
            Assert.Equal((4, 1), (icons.Count(i => !i.IsNoTouch), icons.Count(i => i.IsNoTouch)));
            Assert.Equal(new[] { "甲", p.ZBWuqi.Name, "白虹贯日" }, new[] { ft.TRenGongName.text, ft.TJinengName.text, ft.TJuezhaoName.text });
            // Three green taps leave the game open. The fourth closes it with the success effect,
            // and 甲's third move then becomes a Spell.
            foreach (OnFightTouchIcon i in icons.Where(i => !i.IsNoTouch).Take(3))
            {
                i.BtnMe();
            }
            Assert.True(fs.HuaOB.activeSelf);
            icons.Last(i => !i.IsNoTouch).BtnMe();
            Assert.True(!fs.HuaOB.activeSelf && fs.FTXChenggong.isPlaying && !fs.FTXShibai.isPlaying);
            Assert.True(StandIn.RunUntil(() => Triggers(p).Count == 3, 100, 0.1f));
            Assert.Equal("Spell", Triggers(p).Last());
            Assert.True(StandIn.RunUntil(() => Log(fs).Any(l => l.text == "甲剑光一闪，一招【白虹贯日】直取乙！"), 30, 0.1f));
        }

        [Fact]
        public void J50_RedTapOrTimeoutTurnsTheMoveIntoAPlainAttack()
        {
            SceneManagerFun smf = World();
            // 已教过两次：直接画图；点红图标即失败
            PlayerPrefs.SetInt("DBDZM1FightTS", 2);
            (FightScene fs, RenD p, RenD d) = JuezhaoFight(smf);
            Assert.True(StandIn.RunUntil(() => fs.HuaOB.activeSelf, 300, 0.1f));
            Assert.False(fs.TouchTeachOB.activeSelf);
            // A red tap ends the game at once and plays the failure effect. The move then lands as
            // a plain hit.
            FightHost.Icons(fs).First(i => i.IsNoTouch).BtnMe();
            Assert.True(!fs.HuaOB.activeSelf && fs.FTXShibai.isPlaying);
            Assert.True(StandIn.RunUntil(() => Triggers(p).Count == 3, 100, 0.1f));
            Assert.Equal("Putong", Triggers(p).Last());

            // 失败不算绝招：再过3回合又画图，4秒不点也失败
            Assert.True(StandIn.RunUntil(() => fs.HuaOB.activeSelf, 300, 0.1f));
            // The next tap game opens on 甲's sixth turn, with five moves already made.
            Assert.Equal(5, Triggers(p).Count);
            // 37 frames (3.7 s) leave the game open, and two more close it. Together they bracket
            // the 4-second limit on the simulated clock.
            StandIn.Frames(37, 0.1f);
            Assert.True(fs.HuaOB.activeSelf);
            StandIn.Frames(2, 0.1f);
            Assert.False(fs.HuaOB.activeSelf);
            Assert.True(StandIn.RunUntil(() => Triggers(p).Count == 6, 100, 0.1f));
            Assert.Equal("Putong", Triggers(p).Last());
        }
        #endregion

        #region 跳跳跳
        /// <summary>
        /// The mini-game as its scene holds it, on SMF's template: audio source, colours and material, the
        /// ball (collider, smoke), score labels, input, camera, and the tile prefab (an asset: shapes with
        /// renderer and collider, a "Diamond" trigger, its particle, an "Invisible" trigger).
        /// </summary>
        static void BuildXYX(SceneManagerFun smf)
        {
            GameManager gm = smf.XYXGameManager;
            Transform t = gm.transform;
            // An AudioSource is added to the game manager's object.
            gm.gameObject.AddComponent<AudioSource>();
            gm.shapeColors = new[] { Color.red, Color.cyan };
            gm.platformMaterial = new Material();
            Player ball = FightHost.Part<Player>(t, "Player");
            ball.gameObject.AddComponent<Collider>();
            // The smoke is an inactive template under the game's root.
            ball.smokeParticle = FightHost.Template("Smoke", t);
            UIController ui = FightHost.Part<UIController>(t, "UI");
            ui.scoreIngame = FightHost.Part<Text>(ui.transform, "Score");
            ui.bestText = FightHost.Part<Text>(ui.transform, "Best");
            ui.lastText = FightHost.Part<Text>(ui.transform, "Last");
            FightHost.Part<InputTouch>(t, "Input");
            FightHost.Part<Camera>(t, "Main Camera");

            // The tile is built inactive without a parent. It is switched on only after every part
            // exists and it has been registered.
            GameObject cube = FightHost.Template("Cube", null);
            CubeElement c = cube.AddComponent<CubeElement>();
            // Each shape is an active Collider part with a Renderer added. Its own active flag is
            // set last. The three path shapes start shown, and the diamond and invisible triggers
            // start hidden.
            GameObject Shape(string name, bool active)
            {
                GameObject g = FightHost.Part<Collider>(cube.transform, name).gameObject;
                g.AddComponent<Renderer>();
                g.SetActive(active);
                return g;
            }
            c.BLOCK = Shape("BLOCK", true);
            c.TURN_LEFT = Shape("TURN_LEFT", true);
            c.TURN_RIGHT = Shape("TURN_RIGHT", true);
            c.diamond = Shape("Diamond", false);
            c.invisible = Shape("Invisible", false);
            c.diamondParticle = FightHost.Template("DiamondParticle", cube.transform);
            // The same object is both registered as a prefab and used directly as gm.cubePrefab.
            StandIn.RegisterPrefab("JumpJumpJump/Cube", cube);
            cube.SetActive(true);
            gm.cubePrefab = cube.transform;
        }

        /// <summary>The ball touches a collider (no physics here: the host reports the contact).</summary>
        static void Contact(Player ball, Collider other)
        {
            // GetMethod returns null if the handler is not a non-public instance method, and the
            // call then throws. Exceptions inside the handler arrive wrapped in
            // TargetInvocationException.
            typeof(Player).GetMethod("OnTriggerEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ball, new object[] { other });
        }

        [Fact]
        public void J51_JumpJumpJumpScoresAndEnds()
        {
            SceneManagerFun smf = World();
            BuildXYX(smf);
            // Difficulty 8 appears in NanduT in red, and all three scores read 0.
            smf.EnterXYX(8);
            GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
            UIController ui = UnityEngine.Object.FindObjectOfType<UIController>();
            Player ball = UnityEngine.Object.FindObjectOfType<Player>();
            Assert.Equal(("8", Color.red, "0", "0", "0"), (gm.NanduT.text, gm.NanduT.color, ui.scoreIngame.text, ui.bestText.text, ui.lastText.text));

            // 开始：球落下后沿方块前进；点一下跳起，空中碰撞体关闭
            gm.OnClickedStart();
            // After 35 frames the ball is on the tiles, since its position keeps changing over the
            // next three frames.
            StandIn.Frames(35);
            Vector3 a = ball.transform.position;
            StandIn.Frames(3);
            Assert.NotEqual(a, ball.transform.position);
            // A press of button 0 starts a jump. The collider is off for the jump and comes back
            // on within ten frames.
            StandIn.MouseDown(0);
            StandIn.Frame();
            Assert.False(ball.GetComponent<Collider>().enabled);
            StandIn.Frames(4);
            Assert.True(ball.transform.position.y > a.y + 1.5f);
            Assert.True(StandIn.RunUntil(() => ball.GetComponent<Collider>().enabled, 10));

            // 走到有钻石的方块，吃到钻石得分（已有59分：满60分出现满分提示）
            CubeElement c = null;
            // The predicate assigns c as a side effect. It holds the first tile with a shown
            // diamond once one appears, within 900 frames.
            Assert.True(StandIn.RunUntil(() => (c = UnityEngine.Object.FindObjectsOfType<CubeElement>().FirstOrDefault(e => e.diamond != null && e.diamond.activeSelf)) != null, 900));
            // Arrival is tested by the x–z distance alone, a Manhattan distance under 0.01, so the
            // jump height does not matter.
            Assert.True(StandIn.RunUntil(() => Math.Abs(ball.transform.position.x - c.transform.position.x) + Math.Abs(ball.transform.position.z - c.transform.position.z) < 0.01f, 300));
            gm.m_point = 59;
            Assert.False(gm.ShowMaxOB.activeSelf);
            Contact(ball, c.diamond.GetComponent<Collider>());
            Assert.True(ui.scoreIngame.text == "60" && gm.ShowMaxOB.activeSelf);

            // 撞上方块侧面：结束，分数记为最后与最高分，交给 LinS.XYXScore
            Contact(ball, c.BLOCK.GetComponent<Collider>());
            Assert.True(gm.ZuiZhongOB.activeSelf);
            Assert.Equal(("60", "60", "60", "Nozuobi60"), (gm.ZuiZhongScore.text, ui.bestText.text, ui.lastText.text, LinS.XYXScore));
            // 隐形方块（形状已销毁）照样退场、销毁
            c.SetInvisible();
            StandIn.Frame();
            c.DOAnimOut(0f);
            // c compares equal to null once the tile object has been destroyed.
            Assert.True(StandIn.RunUntil(() => c == null, 20));
            gm.BtnCloseXYX();
            StandIn.Frame();
            // Closing destroys the game manager and clears LinS.IsInXYX.
            Assert.True(gm == null && !LinS.IsInXYX);
        }
        #endregion

        #region 新手指引
        /// <summary>Logged in with the guide on the given step (record and client), the guide panel shown.</summary>
        static SceneManagerFun Guide(int step)
        {
            SceneManagerFun smf = Host.LoggedIn();
            // The server record and the client are set to the same step. WanchengNewbie is checked
            // against the server, as the mismatch case in
            // J52_OnlyTheCurrentStepCompletesAndTheNextIsShown shows.
            Host.Server.FindAccount(LinS.UserId).NewbieI = step;
            LinS.NewbieI = step;
            smf.ShowNewbieZY(true);
            return smf;
        }

        /// <summary>A won fight (F4) of the leader against one foe, its result answered.</summary>
        static void Win(SceneManagerFun smf, EnumFightType type, RenD di)
        {
            // The leader fights alone against the given foe.
            Fight(smf, type, new[] { RenFun.PlayerD }, di);
            StandIn.PressKey(KeyCode.F4);
            Assert.True(FightHost.RunToEnd(5));
            Assert.True(LinS.FightInfo.IsPlayerWin);
            // The wait ends when the result panel is shown, so the fight's result has been
            // handled.
            Assert.True(StandIn.RunUntil(() => smf.OnJiesuan.JiesuanOB.activeSelf));
        }

        [Fact]
        public void J52_OnlyTheCurrentStepCompletesAndTheNextIsShown()
        {
            SceneManagerFun smf = Guide(7);
            OnNewbie nb = smf.NewbieZYOB;
            Assert.Equal(("招募人物", "7"), (nb.TXFName.text, nb.TXXCount.text));
            // Completing step 6 while on step 7 changes nothing and raises no error toast.
            smf.WanchengNewbie(6);
            StandIn.Frames(30);
            Assert.Equal(7, LinS.NewbieI);
            Assert.False(smf.OnTishiUI.SystemText.gameObject.activeSelf);

            smf.WanchengNewbie(7);
            Assert.True(StandIn.RunUntil(() => LinS.NewbieI == 8));
            Assert.Equal(("英雄谱", "8"), (nb.TXFName.text, nb.TXXCount.text));
            Assert.True(nb.ChenggongFTX.isPlaying && smf.OnDuihua.gameObject.activeSelf);
            Assert.Equal("酒馆招募到的弟子，可以直接招入门派。", smf.OnDuihua.TextNPCHua.text);
            // 1秒后弹出新步骤的提示
            StandIn.Frames(32);
            Assert.True(nb.NXXOB.activeSelf);
            // The new step's hint lists two entries.
            Assert.Equal(2, Kids<Transform>(nb.NXXParentTS).Count);
            nb.BtnCloseNXX();
            Assert.False(nb.NXXOB.activeSelf);
            nb.BtnXuanfuTiao();
            Assert.False(nb.XuanfuContentOB.activeSelf || LinS.IsZhiyinXFOpen);

            // 与服务器不符的步骤被拒：数据出错
            LinS.NewbieI = 9;
            smf.WanchengNewbie(9);
            Assert.True(StandIn.RunUntil(() => smf.OnTishiUI.SystemText.gameObject.activeSelf));
            Assert.Equal(("数据出错，建议重启游戏", 9), (smf.OnTishiUI.SystemText.text, LinS.NewbieI));
        }

        [Fact]
        public void J52_FightStepsCompleteByTheirFightsAndStep22EndsTheGuide()
        {
            SceneManagerFun smf = Guide(5);
            FightHost.Build(smf);
            Assert.Equal(1, Host.Call(1035, Host.Param("RenZKey", "Player")).Get<int>("SFanhui"));
            LinS.FBPilaoI = 100;
            LinS.InJHDiziD = RenFun.PlayerD;
            // 江湖路（第22步的行动）此时不算
            Win(smf, EnumFightType.Jianghul, RenFun.GO.SCJHLNPC(ZFun.GO.GetJHLZKey(LinS.JHLInt)));
            StandIn.Frames(30);
            Assert.Equal(5, LinS.NewbieI);
            // 第5步：击杀野怪
            Win(smf, EnumFightType.Jisha, RenFun.GO.SCNPCRenD("WDaotong"));
            Assert.True(StandIn.RunUntil(() => LinS.NewbieI == 6));
            Assert.StartsWith("学会了“参悟”", smf.OnDuihua.TextNPCHua.text);

            // 第22步：江湖路挑战胜利，告别对话，指引结束
            Host.Server.FindAccount(LinS.UserId).NewbieI = 22;
            LinS.NewbieI = 22;
            Win(smf, EnumFightType.Jianghul, RenFun.GO.SCJHLNPC(ZFun.GO.GetJHLZKey(LinS.JHLInt)));
            Assert.True(StandIn.RunUntil(() => LinS.NewbieI == 99));
            Assert.Equal(99, Host.Server.FindAccount(LinS.UserId).NewbieI);
            Assert.False(smf.NewbieZYOB.gameObject.activeSelf);
            Assert.Equal("是时候说再见了。", smf.OnDuihua.TextNPCHua.text);
        }
        #endregion

        #region 对话
        /// <summary>Clicks the dialogue on until it closes; answers the clicks.</summary>
        static int ClickThrough(OnDuihua dh)
        {
            int n = 0;
            // The cap of 50 ends the loop even if the dialogue never closes. In that case the
            // count is 50 with the dialogue still open.
            while (dh.gameObject.activeSelf && n < 50)
            {
                dh.BtnEnterNext();
                n++;
            }
            return n;
        }

        [Fact]
        public void J53_DialogueLinesAndTheirEndings()
        {
            SceneManagerFun smf = Host.LoggedIn();
            OnDuihua dh = smf.OnDuihua;
            LinS.NewbieI = 1;
            smf.StartDuihua("NewBie1");
            Assert.True(dh.NPCHuaOB.activeSelf && !dh.PlayerHuaOB.activeSelf);
            Assert.Equal(("小幽", "你好，穿越者。"), (dh.TextNPCName.text, dh.TextNPCHua.text));
            dh.BtnEnterNext();
            Assert.True(dh.PlayerHuaOB.activeSelf && !dh.NPCHuaOB.activeSelf);
            Assert.Equal(("穿越者？这是什么地方？", RenFun.PlayerD.Name), (dh.TextPlayerHua.text, dh.TextPlayerName.text));
            // 开场对话结束：打开指引与第1步的提示
            Assert.Equal(10, ClickThrough(dh));
            Assert.True(smf.NewbieZYOB.gameObject.activeSelf && smf.NewbieZYOB.NXXOB.activeSelf);
            // Step 1's hint lists four entries.
            Assert.Equal(4, Kids<Transform>(smf.NewbieZYOB.NXXParentTS).Count);

            // 带交互的一句点不过去
            smf.StartDuihua("NewRole");
            // The third click reaches an interactive line. It stays on that line with JiaohuOB
            // shown, so the dialogue is hidden by hand before the next part.
            dh.BtnEnterNext();
            dh.BtnEnterNext();
            dh.BtnEnterNext();
            Assert.Equal("呃，这次前来的是一个……", dh.TextNPCHua.text);
            Assert.True(dh.JiaohuOB.activeSelf);
            dh.gameObject.SetActive(false);

            // 人物与门派名进入台词；掠夺对话结束交给江湖开战
            smf.LoadScene("Jianghu");
            JianghuScene.Build();
            FightHost.Build(smf);
            smf.StartDuihua("Lueduo", "k", "Name", "None");
            Assert.StartsWith("嘿嘿，我" + LinS.MenpaiName, dh.TextPlayerHua.text);
            dh.BtnEnterNext();
            Assert.Equal(("Name", "区区" + LinS.MenpaiName + "也敢来我派闹事，实在不知天高地厚。"), (dh.TextNPCName.text, dh.TextNPCHua.text));
            dh.BtnEnterNext();
            // The last click of the raid dialogue closes it and starts a Lueduo fight with the
            // leader as the first player fighter.
            Assert.True(!dh.gameObject.activeSelf && LinS.IsInFight);
            Assert.Equal(EnumFightType.Lueduo, LinS.FightInfo.FightType);
            Assert.Equal(RenFun.PlayerD, LinS.FightInfo.PList[0]);
        }
        #endregion

        #region 提示
        [Fact]
        public void J54_ToastsBannerMarqueeAndLoadingText()
        {
            SceneManagerFun smf = World();
            OnTishiUI ui = smf.OnTishiUI;
            // One frame passes before the first toast.
            StandIn.Frame();
            // 系统提示（红，3秒）与普通/重要提示（绿2秒/青4秒）各排各的队，同时显示
            smf.ShowTishi("a", EnumTishiType.Xitong);
            smf.ShowTishi("b", EnumTishiType.Putong);
            smf.ShowTishi("c", EnumTishiType.Zhongyao);
            Assert.Equal(("a", "b", Color.green), (ui.SystemText.text, ui.ShowText.text, ui.ShowText.color));
            Assert.True(ui.SystemText.gameObject.activeSelf && ui.ShowText.gameObject.activeSelf && ui.ShowBG.activeSelf);
            // At 2.5 s the 2-second toast "b" has given way to "c" in cyan. At 3.5 s the 3-second
            // system toast is gone. At 6.5 s "c", shown from 2 s for 4 s, is gone too.
            StandIn.Frames(25, 0.1f);
            Assert.Equal(("c", Color.cyan), (ui.ShowText.text, ui.ShowText.color));
            StandIn.Frames(10, 0.1f);
            Assert.True(!ui.SystemText.gameObject.activeSelf && ui.ShowText.gameObject.activeSelf && ui.ShowBG.activeSelf);
            StandIn.Frames(30, 0.1f);
            Assert.False(ui.ShowText.gameObject.activeSelf || ui.ShowBG.activeSelf);

            // 大提示2秒，显示中再来的被丢弃；"None" 不显示小字
            smf.ShowDaTishi("大", "None");
            smf.ShowDaTishi("又一个", "小");
            Assert.True(ui.DaTishiOB.activeSelf && !ui.DaTishiTextXiao.gameObject.activeSelf);
            Assert.Equal("大", ui.DaTishiTextDa.text);
            // 2.1 s closes the 2-second banner, and the next request is then shown.
            StandIn.Frames(21, 0.1f);
            Assert.False(ui.DaTishiOB.activeSelf);
            smf.ShowDaTishi("再来", "小");
            Assert.Equal(("再来", "小", true), (ui.DaTishiTextDa.text, ui.DaTishiTextXiao.text, ui.DaTishiTextXiao.gameObject.activeSelf));

            // 跑马灯：等级限在1..3（3为橙），每条7秒，播完收起；排着队时 JCPaoma 不收
            ui.AddPM("x", 7);
            ui.AddPM("y", 0);
            Text pm = ui.PMShowOne.GetComponent<Text>();
            Assert.True(ui.PMParentOB.activeSelf);
            Assert.Equal(("x", new Color(1f, 142 / 255f, 0f)), (pm.text, pm.color));
            ui.JCPaoma();
            Assert.True(ui.PMParentOB.activeSelf);
            // 7.1 s is one entry's 7 seconds. The second entry starts, and after it the marquee
            // closes.
            StandIn.Frames(71, 0.1f);
            Assert.Equal(("y", Color.green), (pm.text, pm.color));
            StandIn.Frames(71, 0.1f);
            Assert.False(ui.PMParentOB.activeSelf);

            // 加载遮罩上的文字每0.5秒加一个点，第四个点时复原
            GameObject lt = new GameObject("TextLoading");
            lt.SetActive(false);
            lt.transform.SetParent(smf.LoadingOB.transform, false);
            Text t = lt.AddComponent<Text>();
            lt.AddComponent<TextLoading>();
            lt.SetActive(true);
            smf.ShowLoadingTishi(true);
            List<string> seen = new List<string> { t.text };
            // Samples come every 0.6 s while dots are added every 0.5 s. At 0.6, 1.2 and 1.8 s the
            // text shows one, two and three dots. The fourth dot at 2.0 s resets it, so 2.4 s
            // shows the bare text.
            for (int i = 0; i < 4; i++)
            {
                StandIn.Frames(3, 0.2f);
                seen.Add(t.text);
            }
            Assert.Equal(new[] { "客官，请稍等", "客官，请稍等.", "客官，请稍等..", "客官，请稍等...", "客官，请稍等" }, seen);
            smf.ShowLoadingTishi(false);
            // Hiding the loading mask deactivates the text through its parent.
            Assert.False(lt.activeInHierarchy);
        }
        #endregion

        #region 数值打印
        [Fact]
        public void J56_StatDumpWritesALinePerNpc()
        {
            World();
            string path = Path.Combine(Application.streamingAssetsPath, "Jilu.txt");
            // The file is removed first, so File.Exists reflects only this run.
            File.Delete(path);
            StandIn.CreateSceneObject<JiaoseScene>();
            // 未载入名单时 F9 不写
            StandIn.PressKey(KeyCode.F9);
            StandIn.Frame();
            Assert.False(File.Exists(path));
            StandIn.PressKey(KeyCode.F5);
            StandIn.Frame();
            StandIn.PressKey(KeyCode.F9);
            StandIn.Frame();
            // F9 is pressed twice, yet two lines are expected, so a second dump adds no lines.
            StandIn.PressKey(KeyCode.F9);
            StandIn.Frame();
            try
            {
                RenD w = RenFun.GO.SCNPCRenD("WDaotong"), h = RenFun.GO.SCNPCRenD("WHongreny");
                string[] lines = File.ReadAllLines(path);
                Assert.Equal(2, lines.Length);
                Assert.Equal(w.Name + " 血量 " + w.MaxHP + " 内力 " + w.MaxMana + " 战力 " + w.Zhanli + " 速度 " + w.Sudu + " 命中 " + w.Mingzhong
                    + " 闪避 " + w.Shanbi + " 招架 " + w.Zhaojia, lines[0]);
                Assert.StartsWith(h.Name + " 血量 ", lines[1]);
            }
            finally
            {
                // The file is removed even when an assertion fails, so later runs start without
                // it.
                File.Delete(path);
            }
        }
        #endregion
    }
}
