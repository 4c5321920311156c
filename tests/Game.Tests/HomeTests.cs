// J06–J13: the home screen (Main) with its goal widget, new-day summary and read-only panels, run after the
// real login chain against the server stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using EvlaVia;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the Main scene holds: the home screen and the panels its openers show (inactive until opened).</summary>
    public class HomeScene : MonoBehaviour
    {
        /// <summary>
        /// Open wires these panels into Main's fields, because Main's openers activate the
        /// GameObjects assigned there.
        /// </summary>
        public Main Main;
        public OnNewDay NewDay;
        public OnInfoMenpai InfoMenpai;
        public OnMPSL MPSL;
        public OnZhuxian Zhuxian;
        public OnBangzhu Bangzhu;
        public OnBZListOne BZOne;
        public OnBaixiaosheng Baixiaosheng;
        public OnBaixiaoshengOne BXSOne;
    }

    /// <summary>
    /// xUnit creates a new instance for each test, and every test starts with Open, so no state
    /// carries over between tests.
    /// </summary>
    public class HomeTests
    {
        private SceneManagerFun _smf;
        private HomeScene _h;
        private Main _m;
        private Account _acc;

        /// <summary>Logged in, the record shaped and loaded again (1006), then the home screen built and entered.</summary>
        private void Open(Action<Account> CoShape = null)
        {
            _smf = Host.LoggedIn();
            _acc = Host.Server.FindAccount(LinS.UserId);
            // The record is shaped and reloaded before the home screen exists, so the first
            // activation already reads the changed values.
            if (CoShape != null)
            {
                Reload(CoShape);
            }
            _h = StandIn.CreateSceneObject<HomeScene>();
            _m = _h.Main;
            // Two backgrounds and two middle groups are created; J06 checks which of them are
            // active after each move.
            _m.BGOBList = Kids(_m, "BG", 2).ConvertAll(g => (RectTransform)g.transform);
            _m.MidOBList = Kids(_m, "Mid", 2);
            // The list is copied into a new list, so later changes to one list leave the other
            // alone, though both hold the same two objects.
            _m.KaiguanList = new List<GameObject>(_m.MidOBList);
            OnJinqMBXuanfu xf = _m.OnJinqMBXuanfu;
            // One detail entry per goal, five in all; J09 expects only the entry for the current
            // goal index to be active.
            xf.JutiList = Kids(xf.JutiOB, "Juti", 5);
            // A maxValue of 100 lets the slider hold completion values such as 55 and 70
            // unchanged.
            xf.MBSlider.maxValue = 100;
            xf.gameObject.SetActive(true);
            OnNewDay nd = _h.NewDay;
            // Each summary card gets a CanvasGroup, because J08 expects the cards to fade in one
            // after another.
            foreach (GameObject g in Cards())
            {
                g.AddComponent<CanvasGroup>();
            }
            // Five goal choices, and BtnChoose(n) is expected to show only choice n.
            nd.MBChooseList = Kids(nd.MBChooseOB, "MB", 5);
            OnMPSL sl = _h.MPSL;
            // Text slots for each group's members: 6, 5, 2 and 7; J11 reads entries by their index
            // within a group.
            sl.TZhengList = Texts(sl, 6);
            sl.TXieList = Texts(sl, 5);
            sl.TZhongliList = Texts(sl, 2);
            sl.TShiliList = Texts(sl, 7);
            sl.MPSLList = Kids(sl.MPSLOB, "L", 4);
            sl.MPSLUPList = Kids(sl.MPSLOB, "U", 4);
            // Nine positions 100 apart starting at x -295.4; J11 expects the shown list to come to
            // rest at V3List[n] after BtnZhongliToJuti(n).
            sl.V3List = Enumerable.Range(0, 9).Select(i => new Vector3(-295.4f + 100 * i, 0, 10.4f)).ToList();
            // Two page children under the detail object; BZOne's MeS names the second one, Page1.
            Kids(_h.Bangzhu.JutiOB, "Page", 2);
            _h.BZOne.transform.SetParent(_h.Bangzhu.ListOB.transform, false);
            _h.BZOne.MeS = "Page1";
            _h.BZOne.gameObject.SetActive(true);
            // A single question row, reparented under ContentRect so it is listed as content.
            _h.Baixiaosheng.OneOBList = new List<GameObject> { _h.BXSOne.gameObject };
            _h.BXSOne.transform.SetParent(_h.Baixiaosheng.ContentRect, false);
            _h.BXSOne.gameObject.SetActive(true);
            // Main's openers activate these fields, so each is pointed at the panel built above.
            _m.NextHuiheOB = nd.gameObject;
            _m.InfoMenpaiOB = _h.InfoMenpai.gameObject;
            _m.MPSLOB = sl.gameObject;
            _m.ZhuxianOB = _h.Zhuxian.gameObject;
            _m.BangzhuOB = _h.Bangzhu.gameObject;
            _m.BaixiaoshengOB = _h.Baixiaosheng.gameObject;
            // 面板在场景里先收起
            foreach (GameObject g in new[] { _m.NowanNextOB, _m.YingxiongpOB, _m.JianghulOB, _m.QiriQiandaoOB, _m.PaihangOB, _m.SettingOB, _m.InfoSkillOB, _m.InfoCangkuOB, _m.MeiriOB, _m.ZhuanshiOB })
            {
                // Panels Main opens from its own fields start hidden, so each test sees only what
                // an opener or a reply turned on.
                g.SetActive(false);
            }
            // Activating runs the first Start; the wait needs 20 chapters in LinS and a non-empty
            // goal title, which shows the widget's reply has arrived as well.
            _m.gameObject.SetActive(true);
            // 首帧 Start 读入主线章节；悬浮窗等 1053 回复
            Wait(() => LinS.ZhuxianList.Count == 20 && xf.MBTitle.text.Length > 0);
        }

        /// <summary>Changes the account record, then loads it again as login does (1006).</summary>
        private void Reload(Action<Account> CoChange) => Host.Reload(_acc, CoChange);

        private GameObject[] Cards()
        {
            OnNewDay n = _h.NewDay;
            return new[] { n.Show1OB, n.Show2OB, n.Show3OB, n.Show4OB, n.Show5OB, n.Show6OB, n.Show7OB, n.Show8OB };
        }

        /// <summary>
        /// The parent may be a GameObject or any Component; any other object makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private static List<GameObject> Kids(object CoParent, string CoName, int CoCount)
        {
            Transform p = CoParent is GameObject g ? g.transform : ((Component)CoParent).transform;
            List<GameObject> l = new List<GameObject>();
            for (int i = 0; i < CoCount; i++)
            {
                GameObject go = new GameObject(CoName + i);
                go.transform.SetParent(p, false);
                l.Add(go);
            }
            return l;
        }

        private static List<Text> Texts(Component CoParent, int CoCount)
        {
            return Kids(CoParent, "T", CoCount).ConvertAll(g => g.AddComponent<Text>());
        }

        private static void Wait(Func<bool> CoDone, int CoFrames = 3000)
        {
            // The default is 3000 frames, and the tests pass a smaller limit where a reply is not
            // expected.
            Assert.True(StandIn.RunUntil(CoDone, CoFrames));
        }

        private string Toast
        {
            // Only the system line's current text, so it holds just the latest system toast.
            get { return _smf.OnTishiUI.SystemText.text; }
        }

        [Fact]
        public void J06_HomeScreenShowsTheSectAndChangesScene()
        {
            // Tongqian is set through Reload, so the home screen reads 123 on its first
            // activation.
            Open(a => a.Tongqian = 123);
            Assert.Equal("123", _m.TTongqian.text);
            // A new account's values: sect level 1, 100 Yinpiao, 10 Yuanbao and 0 of 1 units
            // acted.
            Assert.Equal(("青云门", "1", "100", "10", "0/1"), (_m.TMPName.text, _m.TLevel.text, _m.TYinpiao.text, _m.TYuanbao.text, _m.TRenXingdong.text));
            Assert.Equal(ZFun.GO.GetJianghuTime(1), _m.TTime.text);
            Assert.Contains(new[] { "BG2", "BG3", "BG4" }, AudioController.IsPlaying);
            // 首次进入固定第一张背景
            Assert.Equal((true, false), (_m.BGOBList[0].gameObject.activeSelf, _m.BGOBList[1].gameObject.activeSelf));
            // The active first background is also the scroll view's content.
            Assert.Same(_m.BGOBList[0], _m.BGScroll.content);

            // Each move is animated over frames; 40 frames are enough for the scroll to settle at
            // 0.35, 0.65 and 1 in turn.
            _m.BtnEnterWFDQ();
            StandIn.Frames(40);
            Assert.Equal((true, false, 0.35f), (_m.WanfaOB.activeSelf, _m.MidOBList[0].activeSelf, _m.BGScrollRect.horizontalNormalizedPosition));
            _m.BtnFanhuiShouye();
            StandIn.Frames(40);
            Assert.Equal((false, true, 0.65f), (_m.WanfaOB.activeSelf, _m.MidOBList[1].activeSelf, _m.BGScrollRect.horizontalNormalizedPosition));
            _m.BtnEenterZhuanji();
            StandIn.Frames(40);
            Assert.Equal((false, 1f), (_m.MidOBList[0].activeSelf, _m.BGScrollRect.horizontalNormalizedPosition));

            _m.BtnLunjian();
            // BtnLunjian switches the active scene at once, with no frames run.
            Assert.Equal("Lunjian", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void J06_OpenersShowTheirPanels()
        {
            Open();
            _m.MBInfoCangku();
            // The storage opener also shows the shared item window, and closing it hides both.
            Assert.True(_m.InfoCangkuOB.activeSelf && _smf.WupinOB.activeSelf);
            _m.BtnCloseMBCangku();
            Assert.False(_m.InfoCangkuOB.activeSelf || _smf.WupinOB.activeSelf);
            _m.MBBuzhen();
            // Formation opens the disciple window on the deployed view, with the full list hidden.
            Assert.True(_smf.MainDiziOB.activeSelf);
            Assert.True(_smf.OnAllDizi.ShowChuzhanOB.activeSelf && !_smf.OnAllDizi.ShowAllDiziOB.activeSelf);
            _m.MBYingxiongp();
            _m.MBQiriQiandao();
            _m.MBSetting();
            Assert.True(_m.YingxiongpOB.activeSelf && _m.QiriQiandaoOB.activeSelf && _m.SettingOB.activeSelf);

            // 江湖录要到新手指引第 22 步才开
            _m.MBJianghul();
            // Toast holds only the latest system line, so this checks the refusal that this press
            // produced.
            Assert.Equal("新手指引第22步开启", Toast);
            Assert.False(_m.JianghulOB.activeSelf);
            // Setting only LinS.NewbieI is enough, because the check reads the client value.
            LinS.NewbieI = 22;
            _m.MBJianghul();
            Assert.True(_m.JianghulOB.activeSelf);

            _m.BtnZongmen();
            // BtnZongmen changes the active scene to Menpai.
            Assert.Equal("Menpai", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void J06_GuideDialogueAndStep15OnEntry()
        {
            // 新门派第一次进入：指引收起，播开场对话
            Open();
            // On a new sect's first entry the opening dialogue plays and the guide stays hidden.
            Assert.True(_smf.OnDuihua.gameObject.activeSelf);
            Assert.False(_smf.NewbieZYOB.gameObject.activeSelf);
            // 再次进入：指引显示；建筑与门派都到 3 级时完成第 15 步
            _m.gameObject.SetActive(false);
            // Deactivating Main first lets the next SetActive(true) run the entry logic again.
            _smf.OnDuihua.gameObject.SetActive(false);
            Reload(a =>
            {
                a.NewbieI = 15;
                a.MenpaiEXP = 400;
                a.Jianzhu = Enumerable.Repeat(3, 13).ToArray();
                a.Jianzhu[(int)EnumJianzhu.Cangku] = 1;
            });
            _m.gameObject.SetActive(true);
            Assert.True(_smf.NewbieZYOB.gameObject.activeSelf);
            Assert.False(_smf.OnDuihua.gameObject.activeSelf);
            // The step advances on the client and on the record.
            Wait(() => LinS.NewbieI == 16);
            Assert.Equal(16, _acc.NewbieI);
            // 指引走完：不再显示
            _m.gameObject.SetActive(false);
            // A step value past the end of the guide, so the guide stays hidden on entry.
            LinS.NewbieI = 99;
            _m.gameObject.SetActive(true);
            Assert.False(_smf.NewbieZYOB.gameObject.activeSelf);
        }

        [Fact]
        public void J07_ResyncTakesTheRecordOver()
        {
            Open();
            // These changes are made only on the record, so only a resync can bring them to the
            // client.
            _acc.Leader.Exp = 5000;
            _acc.Tongqian = 4321;
            _acc.MenpaiEXP = 900;
            _acc.Haogan[(int)EnumNPCMenpai.Emei] = 77;
            _acc.Jianzhu[(int)EnumJianzhu.Yanwu] = 6;
            _acc.Tequan = new List<int> { 1, 0 };
            // 每次进入主界面约五分之一的机会同步
            for (int i = 0; i < 80 && LinS.Tongqian != 4321; i++)
            {
                // Each pass re-enters Main and waits 30 frames; at about one in five per entry, 80
                // misses in a row happen with odds near 0.8^80, about 2 in 100 million.
                _m.gameObject.SetActive(false);
                _m.gameObject.SetActive(true);
                StandIn.RunUntil(() => LinS.Tongqian == 4321, 30);
            }
            Assert.Equal(4321, LinS.Tongqian);
            // 5000 EXP gives level 10, the same level the player card test expects.
            Assert.Equal((10, 5000), (RenFun.PlayerD.Level, RenFun.PlayerD.EXP));
            // Shaolin was not changed and keeps its starting favour of 10.
            Assert.Equal((77, 10), (LinS.HaoganDic[EnumNPCMenpai.Emei], LinS.HaoganDic[EnumNPCMenpai.Shaolin]));
            // Zhengdian was not changed and stays at level 1.
            Assert.Equal((6, 1), (LinS.JianzhuLevelDic[EnumJianzhu.Yanwu], LinS.JianzhuLevelDic[EnumJianzhu.Zhengdian]));
            Assert.Equal(new[] { 1, 0 }, LinS.TequanList);
            // MenpaiEXP 900 gives sect level 4, and the home screen shows both new values.
            Assert.Equal((4, "4321", "4"), (LinS.MenpaiLevel, _m.TTongqian.text, _m.TLevel.text));
        }

        [Fact]
        public void J08_NextTurnShowsTheDaySummary()
        {
            // 掌门已行动；别处的交往让善恶涨了 5
            Open(a => { a.Xingdong.Add("Player"); a.MeiriHuihe = 11; });
            // Set after Open, so only the next-turn reply can bring MenpaiShane 5 to the client.
            _acc.MenpaiShane = 5;
            OnNewDay nd = _h.NewDay;
            // The only unit has already acted, so the summary opens without the confirm prompt.
            _m.BtnNextHuihe();
            Assert.True(nd.gameObject.activeSelf);
            Assert.False(_m.NowanNextOB.activeSelf);
            Wait(() => nd.Show1OB.activeSelf);
            // Total turns move to 2 and daily turns from 11 to 12.
            Assert.Equal((2, 12, 5, 10), (LinS.HuiheDic[EnumHuihe.Zong], LinS.MeiriHuihe, LinS.MenpaiShane, LinS.JQWanchengdu));
            // The list of acted units is cleared for the new turn.
            Assert.Empty(LinS.HaveXingdongL);
            Assert.Equal(("囤积物资，发展宗门", LinS.Tongqian.ToString()), (nd.MBTitle.text, nd.T1Tongqian.text));
            Assert.Equal(LinS.Tongqian.ToString(), _m.TTongqian.text);
            // 卡片依次淡入：主线、善恶、等级与回合
            Wait(() => nd.Show8OB.activeSelf);
            // The event's remaining days are wrapped in colour tags inside the text.
            Assert.Equal("距离最近的江湖事件【 九龙山烽火 】结束，还剩 <color=#F85454>13</color> 天。", nd.T6HuiheSheng.text);
            Assert.Equal("近日与正派接触较多\n善恶增加了5。\n", nd.T7Jiaohu.text);
            // The cap is 30 and 12 turns are used, which leaves 18.
            Assert.Equal("今日还能游玩18个回合", nd.T8Huihe.text);
            Assert.Contains("<color=#EC8311> 1 </color>，影响收益<color=#EC8311> 81% </color>", nd.T8Level.text);
            // Nothing was recruited recently, so the tavern card is shown.
            Assert.True(nd.JiuguanOB.activeSelf);

            nd.BtnToNext();
            // Closing the summary shows the new-day notice and hides the summary.
            Assert.Equal("江湖的日历又翻过一天", _smf.OnTishiUI.DaTishiTextDa.text);
            Assert.False(nd.gameObject.activeSelf);
        }

        [Fact]
        public void J08_TurnLimitAndUnmovedUnitsAskFirst()
        {
            Open(a => a.MeiriHuihe = 30);
            _m.BtnNextHuihe();
            // The record is already at the cap, so the press is refused locally and the summary
            // stays closed.
            Assert.Equal("今日回合数已达上限30次", Toast);
            Assert.False(_h.NewDay.gameObject.activeSelf);
            // 本地少记一回合；有人未行动：先问，返回则不开
            LinS.MeiriHuihe = 29;
            _m.BtnNextHuihe();
            Assert.True(_m.NowanNextOB.activeSelf);
            Assert.False(_h.NewDay.gameObject.activeSelf);
            // Going back closes the prompt and does not open the summary.
            _m.NowanFanhui();
            Assert.False(_m.NowanNextOB.activeSelf);
            _m.BtnNextHuihe();
            _m.NowanConfirm();
            // Confirming opens the summary at once, before any reply arrives.
            Assert.True(_h.NewDay.gameObject.activeSelf && !_m.NowanNextOB.activeSelf);
            // 服务器记的今日回合已满：回 2，不翻天
            StandIn.RunUntil(() => false, 100);
            // 100 idle frames let the refusing reply arrive; total turns stay at 1 and the record
            // stays at 30.
            Assert.Equal((1, 30), (LinS.HuiheDic[EnumHuihe.Zong], _acc.MeiriHuihe));
            // Without an accepted reply, neither the intro nor the card area opens.
            Assert.False(_h.NewDay.ShowParentOB.activeSelf || _h.NewDay.FirstShowOB.activeSelf);
        }

        [Fact]
        public void J08_FinishedGoalLetsThePlayerChooseTheNext()
        {
            // Progress 95 on goal 0 is expected to finish the goal this turn, so the intro shows
            // in place of the cards.
            Open(a => { a.JQWanchengdu = 95; a.JQMubiao = 0; });
            OnNewDay nd = _h.NewDay;
            _m.BtnNextHuihe();
            _m.NowanConfirm();
            Wait(() => nd.FirstShowOB.activeSelf);
            Assert.False(nd.ShowParentOB.activeSelf);
            // 打字机打完后出目标列表
            Wait(() => nd.MBChooseOB.activeSelf);
            // The typed text starts with the date of day 2.
            Assert.StartsWith("江湖" + ZFun.GO.GetJianghuTime(2), nd.TypewriterEffect.MeText.text);
            Assert.Contains("掌门张三", nd.TypewriterEffect.MeText.text);
            nd.BtnChoose(3);
            // BtnChoose(3) shows only the detail for choice 3.
            Assert.Equal(new[] { false, false, false, true, false }, nd.MBChooseList.Select(g => g.activeSelf));
            nd.BtnFanhuiChoose();
            Assert.True(nd.MBChooseOB.activeSelf && !nd.MBJutiOB.activeSelf);
            nd.BtnChoose(2);
            // Choosing goal 2 resets progress to 0 on both sides, and card 3 appears.
            nd.BtnChooseMB();
            Wait(() => nd.Show3OB.activeSelf);
            Assert.Equal((EnumMubiao.Biwu, 0, 2, 0), (LinS.JQMubiao, LinS.JQWanchengdu, _acc.JQMubiao, _acc.JQWanchengdu));
            // Card 3 shows a score of 1000, the same score J10 passes to the rank lookup.
            Assert.Equal(("玩家比武，风云论剑", "1000"), (nd.MBTitle.text, nd.T3Fen.text));
        }

        [Fact]
        public void J08_EachGoalFillsItsOwnCard()
        {
            // 收录两位英雄：2/135 算 1%；三门武功 3/235 也是 1%
            Open(a => a.Yingxiongp.AddRange(new[] { new Item("WDaotong", -1), new Item("GQufeiyan", -1) }));
            OnNewDay nd = _h.NewDay;
            // 正派六门、邪派五门、中立两门各自合计好感
            var goals = new (int goal, GameObject card, Func<string> shown, string want, string title)[]
            {
                (1, nd.Show2OB, () => nd.T2ZMEXP.text, "1", "弟子成长，增长战力"),
                (3, nd.Show4OB, () => nd.T4Zheng.text + " " + nd.T4Xie.text + " " + nd.T4Zhongli.text, "60 50 20", "门派交互，立足江湖"),
                (4, nd.Show5OB, () => nd.T5WXCount.text + " " + nd.T5WXWancheng.text + " " + nd.T5RWWancheng.text, "3 1% 1%", "英雄秘籍，偏爱收藏"),
            };
            foreach (var g in goals)
            {
                // The goal is changed on the record only, so the next-turn reply brings it to the
                // client.
                _acc.JQMubiao = g.goal;
                // 刚招募过：酒馆要等两回合
                LinS.HuiheDic[EnumHuihe.Zhaomu] = _acc.HuiheZong;
                // Deactivating the summary lets the next press open it again.
                nd.gameObject.SetActive(false);
                _m.BtnNextHuihe();
                // Confirms the prompt in case it opened, since the only unit has not acted in this
                // account.
                _m.NowanConfirm();
                Wait(() => g.card.activeSelf);
                Assert.Equal((g.want, g.title), (g.shown(), nd.MBTitle.text));
                // Only one of the five goal cards is active in each round.
                Assert.Single(Cards().Take(5), x => x.activeSelf);
            }
            Wait(() => nd.Show8OB.activeSelf);
            // The recruit turn set in every round keeps the tavern card hidden.
            Assert.False(nd.JiuguanOB.activeSelf);
        }

        [Fact]
        public void J09_GoalWidgetShowsTheRecordGoal()
        {
            Open(a => { a.JQMubiao = 2; a.JQWanchengdu = 55; });
            OnJinqMBXuanfu xf = _m.OnJinqMBXuanfu;
            // The widget shows goal 2's title and its progress as the slider value.
            Assert.Equal(("玩家比武，风云论剑", 55f), (xf.MBTitle.text, xf.MBSlider.value));
            xf.BtnXiangxi();
            // Opening the details shows only the entry for goal 2.
            Assert.Equal(new[] { false, false, true, false, false }, xf.JutiList.Select(g => g.activeSelf));
            Assert.True(xf.JutiOB.activeSelf);
            xf.BtnCloseXiangxi();
            Assert.False(xf.JutiOB.activeSelf);
            // 换了目标后刷新
            _acc.JQMubiao = 4;
            _acc.JQWanchengdu = 70;
            // UIRefresh asks again, and the slider reaches 70 only after the reply.
            _m.UIRefresh();
            Wait(() => xf.MBSlider.value == 70f);
            Assert.Equal(("英雄秘籍，偏爱收藏", EnumMubiao.Shoucang), (xf.MBTitle.text, LinS.JQMubiao));
            // 会话失效（别处登录）：回登录
            _acc.Session.Kicked = true;
            // RefreshMe's reply on the kicked session is expected to send the client back to the
            // Denglu scene.
            xf.RefreshMe();
            Wait(() => SceneManager.GetActiveScene().name == "Denglu");
        }

        [Fact]
        public void J10_SectSheetShowsOfficesStandingAndBuildings()
        {
            Open(a =>
            {
                a.Dizi.Add(GameData.NewDizi("WDaotong"));
                // The office held in Zhiwu[1] is the one TFuzhangmen shows, here with the
                // disciple's name.
                a.Zhiwu[1] = "WDaotong";
                a.MenpaiEXP = 1700;
                a.MenpaiShane = -3;
                a.Jianzhu[(int)EnumJianzhu.Cangjing] = 7;
                a.Tequan = new List<int> { 1, 0, 1 };
            });
            _m.MBInfoMenpai();
            OnInfoMenpai im = _h.InfoMenpai;
            // 1700 EXP gives sect level 5 with 2500 needed, and -3 morality is shown with its
            // negative label.
            Assert.Equal(("5", "1700", "2500", "负神-3"), (im.TLevel.text, im.TEXP.text, im.TEXPNeed.text, im.TShane.text));
            Assert.Equal(("张三", "道童", "无", "无"), (im.TZJName.text, im.TFuzhangmen.text, im.TZuoHufa.text, im.TZhifazl.text));
            // A new account is expected to have 3 collected skills and no collected heroes.
            Assert.Equal(("7", "1", "3", "0"), (im.TCangjinge.text, im.TZhengdian.text, im.TShouluCJG.text, im.TShouluYXP.text));
            // Each flag in Tequan becomes a yes or no text in order: 1, 0, 1.
            Assert.Equal(("有", "无", "有"), (im.TTequan1.text, im.TTequan2.text, im.TTequan3.text));
            // The rank text comes from a score of 1000 for a new account.
            Assert.Equal(ZFun.GO.GetDuanweiFromFen(1000), im.TDuanwei.text);
            im.BtnCloseMe();
            // 重开时按当前数值重填
            LinS.MenpaiShane = 0;
            _m.MBInfoMenpai();
            // Reopening rebuilds the text from the current LinS value, so 0 shows the positive
            // label.
            Assert.Equal("正气0", im.TShane.text);
        }

        [Fact]
        public void J11_RelationsShowFavourByGroup()
        {
            Open(a => { a.Haogan[(int)EnumNPCMenpai.Shaolin] = 77; a.Haogan[(int)EnumNPCMenpai.Xiangyang] = 33; });
            OnMPSL sl = _h.MPSL;
            _m.MBMPSL();
            // Xiangyang is read from TShiliList[6], and TZhongliList[1] keeps the starting 10.
            Assert.Equal(("77", "33", "10"), (sl.TZhengList[0].text, sl.TShiliList[6].text, sl.TZhongliList[1].text));
            Assert.True(sl.ChooseOB.activeSelf && !sl.MPSLOB.activeSelf);
            sl.BtnShowWhich(2);
            // BtnShowWhich(2) hides the chooser and shows only list 2 together with its MPSLUPList
            // entry.
            Assert.Equal((false, true, true, true), (sl.ChooseOB.activeSelf, sl.MPSLOB.activeSelf, sl.MPSLList[2].activeSelf, sl.MPSLUPList[2].activeSelf));
            Assert.Equal(1, sl.MPSLList.Count(g => g.activeSelf));
            // 滑动中再点不理
            sl.BtnZhongliToJuti(1);
            // This press comes during the slide started by the first one and is ignored, so list 2
            // rests at V3List[1].
            sl.BtnZhongliToJuti(2);
            StandIn.Frames(30);
            Assert.Equal(sl.V3List[1], sl.MPSLList[2].transform.position);
            // Once the slide has ended, the same press moves the list to V3List[2].
            sl.BtnZhongliToJuti(2);
            StandIn.Frames(30);
            Assert.Equal(sl.V3List[2], sl.MPSLList[2].transform.position);
            sl.FanhuiSY();
            // Going back hides list 2 again and shows the chooser.
            Assert.True(sl.ChooseOB.activeSelf && !sl.MPSLOB.activeSelf && !sl.MPSLList[2].activeSelf);
            sl.BtnCloseMe();
            Assert.False(sl.gameObject.activeSelf);
        }

        [Fact]
        public void J12_HelpPagesAndQuestionAnswers()
        {
            Open();
            OnBangzhu bz = _h.Bangzhu;
            _m.MBBangzhu();
            Assert.True(bz.ListOB.activeSelf && !bz.JutiOB.activeSelf);
            // BZOne's MeS is Page1, so of the two page children only the second is shown.
            _h.BZOne.BtnMe();
            Assert.Equal((false, true, true), (bz.ListOB.activeSelf, bz.JutiOB.activeSelf, bz.CloseJutiOB.activeSelf));
            Assert.Equal(new[] { false, true }, Enumerable.Range(0, 2).Select(i => bz.JutiOB.transform.GetChild(i).gameObject.activeSelf));
            bz.BtnCloseJutiOne();
            Assert.True(bz.ListOB.activeSelf && !bz.JutiOB.activeSelf);
            bz.BtnCloseMe();
            Assert.False(bz.gameObject.activeSelf);

            OnBaixiaoshengOne q = _h.BXSOne;
            _m.MBBaixiaosheng();
            // One frame lets the question list build before the answer state is read.
            StandIn.Frame();
            Assert.False(q.AnswerOB.activeSelf);
            // Each click toggles the answer, and a frame runs before each check.
            q.BtnMe();
            StandIn.Frame();
            Assert.True(q.AnswerOB.activeSelf);
            q.BtnMe();
            StandIn.Frame();
            Assert.False(q.AnswerOB.activeSelf);
            _h.Baixiaosheng.BtnCloseMe();
            Assert.False(_h.Baixiaosheng.gameObject.activeSelf);
        }

        [Fact]
        public void J13_ChapterPreviewShowsTheNearestOpenChapter()
        {
            // The first chapter is marked done, so the preview shows the next open chapter.
            Open(a => a.ZhuxianOK.Add("ZXjlsfh"));
            OnZhuxian zx = _h.Zhuxian;
            _m.MBZhuxian();
            // The preview shows the chapter's name, its deadline as a date, and its place,
            // disciple and skill.
            Assert.Equal(("大理江湖之乱", ZFun.GO.GetJianghuTime(40), "黑风岭"), (zx.TName.text, zx.TTime.text, zx.TDidian.text));
            Assert.Equal(("慕君泽", "10", "铁砂掌", "10"), (zx.TRenName.text, zx.TRenCount.text, zx.TSkillName.text, zx.TSkillCount.text));
            zx.BtnCloseMe();
            // 期限已过的章节跳过；全都过了取最后一章
            LinS.HuiheDic[EnumHuihe.Zong] = 50;
            // At turn 50 the deadlines of the earlier chapters have passed.
            _m.MBZhuxian();
            Assert.Equal("剑冢夺宝", zx.TName.text);
            zx.BtnCloseMe();
            LinS.HuiheDic[EnumHuihe.Zong] = 100000;
            _m.MBZhuxian();
            // Past every deadline, the preview falls back to the last of the 20 chapters.
            Assert.Equal(LinS.ZhuxianList[19].Name, zx.TName.text);
        }
    }
}
