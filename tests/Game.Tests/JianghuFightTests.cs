// J42–J48: monster hunts, main-quest fights, the reward sheet, stealing a technique, the ranked duel with its
// chat room, and the Jianghu road ladder, each run after the real login chain against the server stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EvlaVia;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test logs in through Host.LoggedIn and keeps the result in the two fields below, which
    /// every helper then reads. Host's assembly attribute turns off parallel runs, so tests never
    /// share the static LinS and StandIn state at the same time.
    /// </summary>
    public class JianghuFightTests
    {
        /// <summary>
        /// The scene manager returned by the login chain. It stays null until Login runs, so every
        /// helper that reads toasts, the result sheet or the mini-game needs Login (or Jianghu)
        /// first.
        /// </summary>
        private SceneManagerFun _smf;
        /// <summary>
        /// The server's own record for the logged-in user. Tests write to it directly to change
        /// what the server holds, and read it back to check that the server agrees with the client.
        /// </summary>
        private Account _acc;

        /// <summary>Logged in, the record shaped and loaded again as login does (1006).</summary>
        private void Login(Action<Account> CoShape = null)
        {
            // LoggedIn resets twice and reaches the Main scene, so FightHost.Build must come after
            // it to attach the fight pieces to the returned object.
            _smf = Host.LoggedIn();
            FightHost.Build(_smf);
            // Looks the record up by the user id the client holds after login, not by passport.
            _acc = Host.Server.FindAccount(LinS.UserId);
            if (CoShape != null)
            {
                // Reload applies the shape and then runs the 1006 load again, so client fields
                // such as NewbieI or DWFen pick up the edited values. Without it, the client keeps
                // the values from the first login.
                Host.Reload(_acc, CoShape);
            }
        }

        /// <summary>Logged in, then the Jianghu scene loaded and built, entered at a place with the leader.</summary>
        private Jianghu Jianghu(string CoPlace, Action<Account> CoShape = null)
        {
            // The scene is loaded before JianghuScene.Build so the built objects belong to
            // Jianghu. Enter places the leader at the named place.
            Login(CoShape);
            _smf.LoadScene("Jianghu");
            Jianghu jh = JianghuScene.Build();
            JianghuScene.Enter(jh, CoPlace, RenFun.PlayerD);
            // One frame lets the newly entered scene run its per-frame work before the test taps
            // anything.
            StandIn.Frame();
            return jh;
        }

        /// <summary>Walks to a road button and opens the menu of the person there with this NPC key.</summary>
        private static void Meet(Jianghu CoJH, string CoPlace, string CoLu, string CoRenZKey)
        {
            if (CoLu != null)
            {
                // Taps the road button, then gives the walk 40 frames before the people there are
                // searched.
                JianghuScene.Lu(CoJH, CoPlace, CoLu).BtnMe();
                StandIn.Frames(40);
            }
            // Each person button keeps its data in the private _meJHD field, so Field reads it to
            // match the NPC key. First throws if nobody there has that key, which fails the test.
            JianghuScene.Kids<OnJHRen>(CoJH.DownRenParentTS).First(r => Field<JHRenD>(r, "_meJHD").ZKey == CoRenZKey).BtnMe();
        }

        /// <summary>Ends the running fight as FightScene.JieshuFight does and waits for the result sheet.</summary>
        private void EndFight(bool CoWin)
        {
            // This is a precondition: a fight must already be running.
            Assert.True(LinS.IsInFight);
            // The win flag is set before FightHui, because the result handling reads it.
            LinS.FightInfo.IsPlayerWin = CoWin;
            _smf.FightHui();
            // Wait stops on whichever comes first, the opened result sheet or the loss toast,
            // within Wait's default 3000 frames.
            Wait(() => _smf.OnJiesuan.JiesuanOB.activeSelf || Toasts().Contains("战斗失败"));
        }

        /// <summary>The toasts queued or showing.</summary>
        private List<string> Toasts()
        {
            List<string> l = Host.Toasts(_smf);
            // SystemText holds the line already on screen, which is no longer in the caches
            // Host.Toasts reads. Adding it means a toast counts whether it is queued or showing.
            l.Add(_smf.OnTishiUI.SystemText.text);
            return l;
        }

        private static T Field<T>(object CoO, string CoName)
        {
            // Looks up public and private instance fields by name. A wrong name makes GetField
            // return null, and the call then throws.
            return (T)CoO.GetType().GetField(CoName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(CoO);
        }

        private static TupleJiesuan<string, int, int, bool> Tup(string CoName, int CoFirst, int CoTo, bool CoIsJinsheng)
        {
            // TupleJiesuan has no public constructor, so it is built through reflection with
            // NonPublic. The arguments are the row name, the start value, the end value and the
            // flag that J44 shows turns on the row's JinshengOB.
            return (TupleJiesuan<string, int, int, bool>)Activator.CreateInstance(typeof(TupleJiesuan<string, int, int, bool>),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { CoName, CoFirst, CoTo, CoIsJinsheng }, null);
        }

        /// <summary>A second player on the server (its own session, not the game's Net): registered, logged in, with a role.</summary>
        private static Account Rival(string CoRole, string CoSect)
        {
            // 注册不带会话，可走游戏的 Net；登录与建角色走第二个会话
            ActionResult reg = Host.Call(1001, Host.Param("DeviceID", "rival", "VZkey", LinS.VZkey));
            // Logs in with no Session header, which opens the second session that the role call
            // below uses.
            Post(null, 1003, "IPFZhanghao", reg.Get<string>("PassportId"), "IPFMima", reg.Get<string>("Password"), "VZkey", LinS.VZkey);
            Account a = null;
            // Scans ids upward from 10001 until the passport matches. This relies on every id from
            // 10001 up to the rival's one existing, since a missing record would throw on
            // x.Passport.
            for (int id = 10001; a == null; id++)
            {
                Account x = Host.Server.FindAccount(id);
                a = x.Passport == reg.Get<string>("PassportId") ? x : null;
            }
            // Post takes only strings, so MainXishu goes as "1".
            Post(a.Session.Token, 1005, "RoleName", CoRole, "MenpaiName", CoSect, "Sex", "F", "MainXishu", "1");
            return a;
        }

        /// <summary>Posts a signed request as the second session (wire format at the top of stubs/GameServer/GameServer.cs).</summary>
        private static void Post(string CoSession, int CoActionId, params string[] CoKV)
        {
            // Fields are joined as ActionId first, then escaped key=value pairs joined by &.
            string body = "ActionId=" + CoActionId;
            for (int i = 0; i < CoKV.Length; i += 2)
            {
                body += "&" + Uri.EscapeDataString(CoKV[i]) + "=" + Uri.EscapeDataString(CoKV[i + 1]);
            }
            // The signature is the lowercase hex MD5 of the body followed by the server's key.
            // With no pairs, for example, it hashes "ActionId=1200" plus the key. The &Sign= field
            // is appended afterwards and is not part of the hashed text.
            string sign = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(body + Host.Server.Md5Key))).ToLowerInvariant();
            using (System.Net.Http.HttpClient c = new System.Net.Http.HttpClient())
            {
                System.Net.Http.HttpRequestMessage m = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post,
                    "http://" + Environment.GetEnvironmentVariable("GAME_SERVER") + "/") { Content = new System.Net.Http.StringContent(body + "&Sign=" + sign) };
                // Registration and login go without the header; role and chat calls pass the
                // rival's token.
                if (CoSession != null)
                {
                    m.Headers.Add("Session", CoSession);
                }
                // Only the HTTP status is checked; the reply body is never read.
                Assert.True(c.Send(m).IsSuccessStatusCode);
            }
        }

        /// <summary>The Lunjian scene's screens: the duel screen (its panels hide during a fight) and the chat room.</summary>
        private (Lunjian, Chat) LunjianScene()
        {
            // The scene is loaded first so that the duel screen and chat room are created inside
            // Lunjian.
            _smf.LoadScene("Lunjian");
            Lunjian lj = StandIn.CreateSceneObject<Lunjian>();
            GameObject canvas = new GameObject("LJCanvas");
            canvas.transform.SetParent(lj.transform, false);
            // A single canvas stands in as the list of panels the duel screen hides during a
            // fight.
            lj.KaiguanList = new List<GameObject> { canvas };
            Chat chat = StandIn.CreateSceneObject<Chat>();
            TempLJChatOne row = StandIn.CreateSceneObject<TempLJChatOne>();
            // The row template is kept inactive, like a prefab, and Chat clones it for each
            // message.
            row.gameObject.SetActive(false);
            row.transform.SetParent(chat.transform, false);
            chat.TempLJChatOne = row.gameObject;
            // Entering the chat room finishes asynchronously. J47 checks afterwards that the
            // server record also shows the user in chat.
            Wait(() => LinS.IsInLJChat);
            return (lj, chat);
        }

        /// <summary>The home screen with the ladder panel it opens (the ladder's five name plates with their "Hua" mark).</summary>
        private (Main, OnJHL) Home()
        {
            JHLScene h = StandIn.CreateSceneObject<JHLScene>();
            Main m = h.Main;
            // Two background rects and empty panel lists are all that opening the ladder
            // dereferences on Main.
            m.BGOBList = new List<RectTransform> { new GameObject("BG0").AddComponent<RectTransform>(), new GameObject("BG1").AddComponent<RectTransform>() };
            m.BGOBList.ForEach(b => b.SetParent(m.transform, false));
            m.MidOBList = new List<GameObject>();
            m.KaiguanList = new List<GameObject>();
            OnJHL jhl = h.JHL;
            // Each plate gets a "Hua" child and a "Name" child with the only Text. J48 reads the
            // name with GetComponentInChildren<Text> and the mark with Find("Hua").
            jhl.MingpaiList = Enumerable.Range(0, 5).Select(i =>
            {
                GameObject g = new GameObject("Mingpai" + i);
                g.transform.SetParent(jhl.transform, false);
                new GameObject("Hua").transform.SetParent(g.transform, false);
                GameObject t = new GameObject("Name");
                t.transform.SetParent(g.transform, false);
                t.AddComponent<Text>();
                return g;
            }).ToList();
            m.JianghulOB = jhl.gameObject;
            // Main is activated and given one frame so it is running before MBJianghul is pressed.
            m.gameObject.SetActive(true);
            StandIn.Frame();
            return (m, jhl);
        }

        /// <summary>
        /// Up to 3000 frames by default; a timeout fails through the assertion rather than
        /// returning false.
        /// </summary>
        private static void Wait(Func<bool> CoDone, int CoFrames = 3000)
        {
            Assert.True(StandIn.RunUntil(CoDone, CoFrames));
        }

        [Fact]
        public void J42_HuntingAMonsterPaysOutAndKeepsThePlace()
        {
            // The MenpaiEXP shape is applied before entering, through Reload.
            Jianghu jh = Jianghu("Heifengling", a => a.MenpaiEXP = 400);
            // 击杀不看今日是否已行动
            LinS.HaveXingdongL.Add("Player");
            Meet(jh, "Heifengling", "林间", "WXiaohunh");
            JianghuScene.Tap(jh, "击杀");

            FightInfo fi = LinS.FightInfo;
            // A hunt puts the leader alone against copies of the one monster, with IsJishaFight
            // set and no boss flag.
            Assert.Equal((EnumFightType.Jisha, RenFun.PlayerD, "WXiaohunh", false, true), (fi.FightType, fi.PList.Single(), fi.DList[0].ZKey, fi.IsJishaBoss, LinS.IsJishaFight));
            Assert.All(fi.DList, d => Assert.Equal("WXiaohunh", d.ZKey));
            int level = fi.DList[0].Level, equips = LinS.EquipList.Count;
            EndFight(true);
            // Copper is expected at 1000 plus 20 per monster level, so a level-5 monster would
            // give 1100. Exactly one equipment item drops.
            Assert.Equal((90, 1000 + level * 20, equips + 1), (LinS.FBPilaoI, LinS.Tongqian, LinS.EquipList.Count));
            // The server's stamina and leader EXP must match the client's after the win.
            Assert.Equal((90, _acc.Leader.Exp), (_acc.FBPilaoI, RenFun.PlayerD.EXP));
            Assert.Equal("90", jh.TToFBPilao.text);
            // 回到地图时人还在林间
            Assert.Equal(new Vector2(250, 0), jh.OnJHContent.RenIconRect.anchoredPosition);
        }

        [Fact]
        public void J42_StaminaGatesAndALostBossFight()
        {
            // With stamina 0 a normal hunt is refused by the stamina toast.
            Jianghu jh = Jianghu("Heifengling", a => a.MenpaiEXP = 400);
            Meet(jh, "Heifengling", "林间", "WXiaohunh");
            LinS.FBPilaoI = 0;
            JianghuScene.Tap(jh, "击杀");
            Assert.Contains("此弟子已经相当疲倦了，休息一下吧", Toasts());
            Meet(jh, "Heifengling", "山寨", "YLieduohen");
            // 20 is below the 30 a boss hunt needs, so the second gate refuses it and no fight
            // starts.
            LinS.FBPilaoI = 20;
            JianghuScene.Tap(jh, "击杀");
            Assert.Contains("击杀BOSS需要30点精力", Toasts());
            Assert.False(LinS.IsInFight);

            // 精力够：BOSS 单挑，输了也耗 30 精力，没有战利品
            LinS.FBPilaoI = 100;
            // The road is null because the leader is already at the camp.
            Meet(jh, "Heifengling", null, "YLieduohen");
            JianghuScene.Tap(jh, "击杀");
            Assert.Equal((true, 1), (LinS.FightInfo.IsJishaBoss, LinS.FightInfo.DList.Count));
            int equips = LinS.EquipList.Count;
            EndFight(false);
            // Stamina is 100 minus 30, giving 70 on both client and server. A loss still costs it
            // but adds no equipment, and the sheet reads "战斗失败".
            Assert.Equal((70, 70, equips, "战斗失败"), (LinS.FBPilaoI, _acc.FBPilaoI, LinS.EquipList.Count, _smf.OnJiesuan.TDescription.text));
        }

        [Fact]
        public void J43_MainQuestDialogueLeadsToItsFightAndItsRewards()
        {
            // NewbieI 17 and MenpaiEXP 400 clear the step and reputation gates that
            // J43_MainQuestRefusals trips one by one.
            Jianghu jh = Jianghu("Yangzhou", a => { a.MenpaiEXP = 400; a.NewbieI = 17; });
            Meet(jh, "Yangzhou", "府衙", "GZhaozix");
            JianghuScene.Tap(jh, "主线任务");
            // Each press advances one dialogue line; the quest fight is set up once the panel has
            // closed.
            while (_smf.OnDuihua.gameObject.activeSelf)
            {
                _smf.OnDuihua.BtnEnterNext();
            }

            FightInfo fi = LinS.FightInfo;
            // GuaiHPBi 0.6 is the share of full life the enemies start with.
            Assert.Equal((EnumFightType.ZhuxianTask, "ZXjlsfh", 0.6f, RenFun.PlayerD), (fi.FightType, fi.ZhuxianZKey, fi.GuaiHPBi, fi.PList[0]));
            // The four enemies appear in this fixed order.
            Assert.Equal(new[] { "WRenchuz", "WLeimeng", "WMkebs", "WHdh" }, fi.DList.Select(d => d.ZKey));
            // 战斗中敌人以六成生命上场
            Assert.All(fi.DList, d => Assert.Equal(((int)(RenFun.GO.SCNPCRenD(d.ZKey).MaxHP * 0.6f), d.MaxHP), (d.MaxHP, d.HP)));
            EndFight(true);
            // Completion is recorded both in the client list and in the server record.
            Assert.Contains("ZXjlsfh", LinS.ZhuxianOKList);
            Assert.Contains("ZXjlsfh", _acc.ZhuxianOK);
            // 碎片与残页经结算界面入账，与服务器记录一致
            Item dizi = _acc.Yingxiongp.Single(), canye = _acc.Cangjingge.Single(c => c.Key == GameData.PickBy(GameData.SkillKeys, "ZXjlsfh"));
            Assert.Equal(10, LinS.YingxiongpList.Single(t => t.Data.ZKey == dizi.Key).Count);
            Assert.Equal(canye.N, LinS.CangjinggeList.Single(t => t.Data.ZKey == canye.Key).Count);
            // Two item rows on the sheet: the shards and the page.
            Assert.Equal(2, JianghuScene.Kids<TempJiesuanWupinOne>(_smf.OnJiesuan.WupinParentTS).Count);
        }

        [Fact]
        public void J43_MainQuestRefusals()
        {
            // Both shaped values start below the first two gates.
            Jianghu jh = Jianghu("Yangzhou", a => { a.MenpaiEXP = 100; a.NewbieI = 16; });
            Meet(jh, "Yangzhou", "府衙", "GZhaozix");
            // The refusals in the order the gates are checked; each pass clears exactly one gate.
            string[] toasts = { "需要新手指引达到17步才能开启主线事件", "开启此主线需要门派声望3级", "你已经错过此主线任务的时间", "你已完成此主线任务" };
            foreach (string t in toasts)
            {
                JianghuScene.Tap(jh, "主线任务");
                Assert.Contains(t, Toasts());
                // The menu is reopened so the next pass can tap "主线任务" again.
                Meet(jh, "Yangzhou", null, "GZhaozix");
                // 依次补上条件：新手步骤、声望、回合已过、已完成
                LinS.NewbieI = 17;
                // Level stays 2 after the first toast, so the reputation gate fails next. From
                // then on it is 3.
                LinS.MenpaiLevel = t == toasts[0] ? 2 : 3;
                // After the second toast the overall round becomes 16, which the quest reports as
                // too late; otherwise it is 15.
                LinS.HuiheDic[EnumHuihe.Zong] = t == toasts[1] ? 16 : 15;
                // After the third toast the quest is marked done, so the last tap gets the
                // completed refusal.
                if (t == toasts[2])
                {
                    LinS.ZhuxianOKList.Add("ZXjlsfh");
                }
            }
            // No refusal ever opens the dialogue.
            Assert.False(_smf.OnDuihua.gameObject.activeSelf);
        }

        [Fact]
        public void J44_ResultSheetCountsUpItsRowsAndCreditsItsItems()
        {
            Login();
            OnJiesuan js = _smf.OnJiesuan;
            EquipD jian = EquipFun.GO.SCEquip("EJian2", 1);
            CailiaoD canye = CailiaoFun.GO.SCCailiaoD("SAndu2", EnumItemType.Canye, 2);
            int equips = LinS.EquipList.Count;
            // Copper goes 0 to 30; level goes 5 to 8 with the rise flag. One equipment item and
            // two pages are passed in.
            js.ZInit(new List<TupleJiesuan<string, int, int, bool>> { Tup("铜钱", 0, 30, false), Tup("等级", 5, 8, true) }, "凯旋", EnumJiesuanRen.NanPutong, new List<EquipD> { jian }, new List<CailiaoD> { canye });
            // Thirty frames give the counting rows time to reach their final numbers.
            StandIn.Frames(30);

            // Only as many of the eight rows as tuples are shown.
            Assert.Equal(new[] { true, true, false }, js.JiesuanOneList.Take(3).Select(g => g.activeSelf));
            OnTempJisuanOne r0 = js.JiesuanOneList[0].GetComponent<OnTempJisuanOne>(), r1 = js.JiesuanOneList[1].GetComponent<OnTempJisuanOne>();
            // The level row shows "3", which is 8 minus 5; the copper row shows the full 30.
            Assert.Equal(("铜钱", "30", false, "3", true), (r0.TName.text, r0.TInt.text, r0.JinshengOB.activeSelf, r1.TInt.text, r1.JinshengOB.activeSelf));
            Assert.Equal(("凯旋", true), (js.TDescription.text, js.WupinPanelOB.activeSelf));
            // ZInit itself credits the items to the client lists.
            Assert.Equal(equips + 1, LinS.EquipList.Count);
            Assert.Equal(2, LinS.CangjinggeList.Single(t => t.Data.ZKey == "SAndu2").Count);

            // 物品行：装备看结算详情，残页看材料详情
            List<TempJiesuanWupinOne> wp = JianghuScene.Kids<TempJiesuanWupinOne>(js.WupinParentTS);
            wp[0].BtnMe();
            Assert.Equal((true, jian.Name), (_smf.OnShowItem.gameObject.activeSelf, _smf.OnShowItem.WupinName.text));
            wp[1].BtnMe();
            Assert.Equal((canye.Name, "2"), (_smf.OnShowItem.WupinName.text, wp[1].TCount.text));
            js.BtnCloseJiesuan();
            Assert.False(js.JiesuanOB.activeSelf);

            // 无描述、无物品：描述与物品栏都收起
            js.ZInit(null);
            Assert.Equal((false, false, 0), (js.TDescription.gameObject.activeSelf, js.WupinPanelOB.activeSelf, js.JiesuanOneList.Count(g => g.activeSelf)));
        }

        [Fact]
        public void J46_RankedDuelFindsTheNearestRivalCountsDownAndScores()
        {
            // NewbieI 21 meets the duel's guide gate. Both players get the same score so the rival
            // is the nearest match.
            Login(a => { a.NewbieI = 21; a.DWFen = 1337; });
            Account rival = Rival("论剑女侠", "对手派");
            rival.DWFen = 1337;
            rival.Dizi.Add(GameData.NewDizi("WDaotong"));
            // The rival deploys one disciple, so the enemy side is the rival's leader plus that
            // disciple.
            rival.Chuzhan.Add("WDaotong");
            (Lunjian lj, _) = LunjianScene();
            // The count reads "0 / 10": ten challenges a day.
            Assert.Equal(("1337", ZFun.GO.GetDuanweiFromFen(1337), "0 / 10"), (lj.TDWFen.text, lj.TDuanwei.text, lj.TCishu.text));

            lj.BtnPipei();
            Wait(() => lj.DaojishiOB.activeSelf);
            FightInfo fi = LinS.FightInfo;
            Assert.Equal((EnumFightType.LunjianTZ, rival.UserId, "对手派", RenFun.PlayerD), (fi.FightType, fi.TZUserId, fi.TZMenpaiName, fi.PList[0]));
            // 对方掌门（女剑模型）与其出战弟子
            Assert.Equal(("论剑女侠", "ZJNvjian", "WDaotong", 2), (fi.DList[0].Name, fi.DList[0].MoxingZKey, fi.DList[1].ZKey, fi.DList.Count));
            // The countdown starts at "3", and the client counts the challenge as soon as the
            // match is found.
            Assert.Equal(("对手派", "论剑女侠", "3", 1), (lj.TMenpai.text, lj.TZhangmen.text, lj.TDaojishi.text, LinS.TZCishu));
            // After 80 frames the countdown shows "1" and no fight has started; within 40 more
            // frames it starts and the countdown hides.
            StandIn.Frames(80);
            Assert.Equal(("1", false), (lj.TDaojishi.text, LinS.IsInFight));
            Wait(() => LinS.IsInFight, 40);
            Assert.False(lj.DaojishiOB.activeSelf);

            EndFight(true);
            // A win adds 20, so 1337 becomes 1357 on the client, the server and the label.
            Assert.Equal((1357, 1357, "1357", "1 / 10"), (LinS.DWFen, _acc.DWFen, lj.TDWFen.text, lj.TCishu.text));
            // 获胜的跑马灯推给所有人，自己的为橙色
            Text pm = _smf.OnTishiUI.PMShowOne.GetComponent<Text>();
            Wait(() => pm.text.Contains("段位分升至1357"));
            // The marquee carries sect, leader and score, and the user's own line is orange (1,
            // 142/255, 0).
            Assert.Equal(("【青云门】张三：论剑获胜，段位分升至1357", new Color(1f, 142 / 255f, 0f)), (pm.text, pm.color));
        }

        [Fact]
        public void J46_DuelRefusalsALostDuelAndTheOwnCard()
        {
            // NewbieI 20 is one short of the duel gate.
            Login(a => { a.NewbieI = 20; a.DWFen = 2468; });
            Rival("论剑对手", "对手派").DWFen = 2468;
            (Lunjian lj, _) = LunjianScene();
            lj.BtnPipei();
            Assert.Contains("需要新手指引第21步才能参加", Toasts());
            LinS.NewbieI = 21;
            // Ten used challenges are refused on the client without asking the server.
            LinS.TZCishu = 10;
            lj.BtnPipei();
            Assert.Contains("今日挑战次数已经耗尽", Toasts());
            // 服务器记的次数已满
            LinS.TZCishu = 9;
            // The client thinks one challenge is left but the server's count is full, so the
            // server refuses and no countdown appears.
            _acc.TZCount = 10;
            lj.BtnPipei();
            Wait(() => Toasts().Contains("资源不足"));
            Assert.False(lj.DaojishiOB.activeSelf);

            _acc.TZCount = 0;
            lj.BtnPipei();
            Wait(() => LinS.IsInFight);
            EndFight(false);
            // A loss takes 10: 2468 becomes 2458.
            Assert.Equal((2458, "2458"), (LinS.DWFen, lj.TDWFen.text));

            // The own-card button opens the player info panel with the user's own sect and name.
            lj.BtnMyJHP();
            Wait(() => _smf.OnPlayerInfo.gameObject.activeSelf);
            Assert.Equal(("青云门", "张三"), (_smf.OnPlayerInfo.TMPName.text, _smf.OnPlayerInfo.TZJName.text));
        }

        [Fact]
        public void J47_ChatRoomCarriesMessagesBothWaysAndLeaves()
        {
            Login();
            (_, Chat chat) = LunjianScene();
            // Entering the Lunjian scene marks the server record as in chat.
            Assert.True(_acc.InChat);
            // 另一位玩家进聊天室发言：推送到本机成一行，点它看名片
            Account rival = Rival("聊天女侠", "对手派");
            // Action 1200 puts the rival in the chat room, and 1201 sends the message, which is
            // pushed to this client.
            Post(rival.Session.Token, 1200);
            Post(rival.Session.Token, 1201, "Message", "大家好");
            Wait(() => JianghuScene.Kids<TempLJChatOne>(chat.DCParentTS).Count == 1);
            TempLJChatOne r = JianghuScene.Kids<TempLJChatOne>(chat.DCParentTS)[0];
            // A row shows the sect in angle brackets, the rebirth count and the tier derived from
            // the rival's score.
            Assert.Equal(("<对手派>", "聊天女侠", "大家好", "0转", ZFun.GO.GetDuanweiFromFen(rival.DWFen)), (r.TMPName.text, r.TZJName.text, r.TMessage.text, r.TZhuanshi.text, r.TDuanwei.text));
            r.BtnMe();
            Wait(() => _smf.OnPlayerInfo.gameObject.activeSelf);
            Assert.Equal("对手派", _smf.OnPlayerInfo.TMPName.text);
            // The panel is closed here so the later check shows whether the user's own row reopens
            // it.
            _smf.OnPlayerInfo.gameObject.SetActive(false);

            // 自己发言（距上次发言已过5秒）：输入框清空，自己的一行点了不看名片
            LinS.LJChatTime = DateTime.MinValue;
            chat.ChatIPF.text = "你好";
            chat.BtnSend();
            // A sent message clears the input and comes back as a second row.
            Wait(() => chat.ChatIPF.text.Length == 0 && JianghuScene.Kids<TempLJChatOne>(chat.DCParentTS).Count == 2);
            JianghuScene.Kids<TempLJChatOne>(chat.DCParentTS)[1].BtnMe();
            StandIn.Frames(30);
            Assert.False(_smf.OnPlayerInfo.gameObject.activeSelf);

            // Leaving returns to Main and clears the server's in-chat flag.
            chat.BtnFanhuiSY();
            Wait(() => !LinS.IsInLJChat);
            Assert.Equal(("Main", false), (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, _acc.InChat));
        }

        [Fact]
        public void J47_ChatRefusesLongOrHastyTextAndKeepsThirtyLines()
        {
            Login();
            (_, Chat chat) = LunjianScene();
            LinS.LJChatTime = DateTime.MinValue;
            // Empty input sends nothing, so the last-send time stays at MinValue.
            chat.BtnSend();
            Assert.Equal(DateTime.MinValue, LinS.LJChatTime);
            // Twenty-six characters is one over the 25 limit.
            chat.ChatIPF.text = new string('长', 26);
            chat.BtnSend();
            Assert.Contains("一次输入不要超过25字", Toasts());
            chat.ChatIPF.text = "第一句";
            chat.BtnSend();
            Wait(() => chat.ChatIPF.text.Length == 0 && JianghuScene.Kids<TempLJChatOne>(chat.DCParentTS).Count == 1);
            chat.ChatIPF.text = "第二句";
            chat.BtnSend();
            // The second line is within 5 seconds of the first, so it is refused, and the text
            // stays in the input box.
            Assert.Contains("你说话太快了，目前设定间隔5秒", Toasts());
            StandIn.Frames(30);
            Assert.Equal(("第二句", 1), (chat.ChatIPF.text, JianghuScene.Kids<TempLJChatOne>(chat.DCParentTS).Count));

            // 第31条进来时最早的一条被移除
            for (int i = 2; i <= 31; i++)
            {
                chat.JieshouMessage(new MessageD { MPName = "派" + i, ZJName = "人", Message = "话" + i, UserId = 1 });
            }
            StandIn.Frame();
            List<TempLJChatOne> rows = JianghuScene.Kids<TempLJChatOne>(chat.DCParentTS);
            Assert.Equal((30, "话2", "话31"), (rows.Count, rows[0].TMessage.text, rows[29].TMessage.text));
        }

        [Fact]
        public void J48_LadderShowsTheTierAndABeatenRungPays()
        {
            // NewbieI 22 opens the ladder; JHLInt 7 is the rung to beat.
            Login(a => { a.NewbieI = 22; a.JHLInt = 7; });
            (Main m, OnJHL jhl) = Home();
            m.MBJianghul();
            Assert.True(jhl.gameObject.activeSelf);
            SQLiteHelper sql = new SQLiteHelper();
            // The plates show the NPC names for rungs 6 to 10, read straight from the SQLite NPC
            // table.
            Assert.Equal(Enumerable.Range(6, 5).Select(i => sql.QueryString("NPC", "Name", ZFun.GO.GetJHLZKey(i))), jhl.MingpaiList.Select(g => g.GetComponentInChildren<Text>().text));
            sql.SQLiteClose();
            // Only the first plate carries the Hua mark.
            Assert.Equal(new[] { true, false, false, false, false }, jhl.MingpaiList.Select(g => g.transform.Find("Hua").gameObject.activeSelf));
            RenD seven = RenFun.GO.SCNPCRenD(ZFun.GO.GetJHLZKey(7));
            Assert.Equal("挑战" + seven.Name, jhl.TiaozhanName.text);

            jhl.BtnTiaozhan();
            FightInfo fi = LinS.FightInfo;
            // The challenger is the rung-7 NPC at its own level plus 14, and the panel closes for
            // the fight.
            Assert.Equal((EnumFightType.Jianghul, RenFun.PlayerD, seven.ZKey, seven.Level + 14, false), (fi.FightType, fi.PList.Single(), fi.DList.Single().ZKey, fi.DList[0].Level, jhl.gameObject.activeSelf));
            EndFight(true);
            // A win moves the ladder to 8 and pays copper, Yueli, Yingxiongling and Yanjiudian,
            // with the new rung also on the server.
            Assert.Equal((8, 1700, 10, 1, 110), (LinS.JHLInt, LinS.Tongqian, LinS.Yueli, LinS.Yingxiongling, LinS.Yanjiudian));
            Assert.Equal(8, _acc.JHLInt);
            // Reopening the panel names the next rung.
            m.MBJianghul();
            Assert.Equal("挑战" + RenFun.GO.SCNPCRenD(ZFun.GO.GetJHLZKey(8)).Name, jhl.TiaozhanName.text);

            // 输了：不上报，提示失败
            jhl.BtnTiaozhan();
            EndFight(false);
            // A loss leaves the rung at 8 on both sides.
            Assert.Equal((8, 8), (LinS.JHLInt, _acc.JHLInt));
        }

        [Fact]
        public void J48_LadderGatesByGuideRebirthAndTheDaysEnd()
        {
            // NewbieI 21 is one step short of the ladder gate.
            Login(a => { a.NewbieI = 21; a.JHLInt = 17; });
            (Main m, OnJHL jhl) = Home();
            m.MBJianghul();
            Assert.Equal((false, "新手指引第22步开启"), (jhl.gameObject.activeSelf, Toasts().Last()));
            LinS.NewbieI = 22;
            m.MBJianghul();
            // The first plate is coloured as purple grade, and the need label is hidden until a
            // gated rung is tried.
            Assert.Equal((ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Purple, 1f), false), (jhl.MingpaiList[0].GetComponentInChildren<Text>().color, jhl.TNeed.gameObject.activeSelf));
            // Each pair is one rebirth short: rung 17 needs 1, 20 needs 2, 22 needs 3, 24 needs 4.
            foreach ((int jhlInt, int zhuanshi, int need) in new[] { (17, 0, 1), (20, 1, 2), (22, 2, 3), (24, 3, 4) })
            {
                (LinS.JHLInt, LinS.Zhuanshi) = (jhlInt, zhuanshi);
                jhl.BtnTiaozhan();
                Assert.Equal((true, "此人物需要" + need + "次转世方能挑战"), (jhl.TNeed.gameObject.activeSelf, jhl.TNeed.text));
                Assert.Contains("需要" + need + "次转世方能挑战", Toasts());
            }
            // Rung 26 is past the day's last challenge.
            LinS.JHLInt = 26;
            jhl.BtnTiaozhan();
            Assert.Contains("今日你的挑战已经全部完成", Toasts());
            Assert.False(LinS.IsInFight);
        }

        /// <summary>Enters Wudangshan, opens the Wudang disciple's menu and taps "偷学"; returns the running mini-game.</summary>
        private TalroDor.JumpJumpJump.GameManager Touxue(Jianghu CoJH)
        {
            // 小游戏的场景物体（J51 另测）：计分界面、方块模板、颜色、音源
            TalroDor.JumpJumpJump.GameManager moban = _smf.XYXGameManager;
            // The UI controller sits under the mini-game template so the clone carries its score
            // screen.
            StandIn.CreateSceneObject<TalroDor.UI.UIController>().transform.SetParent(moban.transform, false);
            GameObject cube = new GameObject("Cube");
            cube.SetActive(false);
            cube.transform.SetParent(moban.transform, false);
            TalroDor.JumpJumpJump.CubeElement c = cube.AddComponent<TalroDor.JumpJumpJump.CubeElement>();
            // Six shape children, each with a Renderer and a Collider, are assigned in this order
            // to the cube's fields.
            GameObject[] shapes = new[] { "BLOCK", "TURN_LEFT", "TURN_RIGHT", "Diamond", "Invisible", "P" }.Select(n =>
            {
                GameObject g = new GameObject(n);
                g.transform.SetParent(cube.transform, false);
                g.AddComponent<Renderer>();
                g.AddComponent<Collider>();
                return g;
            }).ToArray();
            (c.BLOCK, c.TURN_LEFT, c.TURN_RIGHT, c.diamond, c.invisible, c.diamondParticle) = (shapes[0], shapes[1], shapes[2], shapes[3], shapes[4], shapes[5]);
            moban.cubePrefab = cube.transform;
            // A single colour is enough for the shape colour list.
            moban.shapeColors = new[] { Color.white };
            moban.gameObject.AddComponent<AudioSource>();
            Meet(CoJH, "Wudangshan", null, "YWudangdz");
            JianghuScene.Tap(CoJH, "偷学");
            // Single fails unless exactly one GameManager is active, the running game.
            return UnityEngine.Object.FindObjectsOfType<TalroDor.JumpJumpJump.GameManager>().Single(g => g.gameObject.activeInHierarchy);
        }

        [Fact]
        public void J45_StealingATechniqueOpensTheMiniGameAndItsScoreBuysAPage()
        {
            // MenpaiEXP 1600 is set for the Wudangshan stealing test.
            Jianghu jh = Jianghu("Wudangshan", a => a.MenpaiEXP = 1600);
            TalroDor.JumpJumpJump.GameManager gm = Touxue(jh);
            XYXInfo xi = LinS.XYXInfo;
            Assert.Equal((EnumXYXType.Touxue, RenFun.PlayerD, "YWudangdz", EnumNPCMenpai.Wudang), (xi.Type, xi.EnterRen, xi.GuanxiRen.ZKey, xi.GuanxiJHRen.Menpai));
            // The mini-game runs at difficulty 8 and shows it.
            Assert.Equal((8, true, "8"), (LinS.XYXNandu, LinS.IsInXYX, gm.NanduT.text));

            int haogan = LinS.HaoganDic[EnumNPCMenpai.Wudang];
            // Setting the score directly and ending the game skips the play itself.
            gm.point = 35;
            gm.DOGameOver();
            gm.BtnCloseXYX();
            Wait(() => _smf.OnJiesuan.JiesuanOB.activeSelf);
            string key = GameData.PickBy(GameData.SkillKeys, "YWudangdz");
            // Stealing costs 5 Wudang favour and uses the leader's action for the day.
            Assert.Equal((false, haogan - 5, "Player"), (LinS.IsInXYX, LinS.HaoganDic[EnumNPCMenpai.Wudang], LinS.HaveXingdongL.Single()));
            // 记录里武当的好感同样降了
            Assert.Equal(haogan - 5, _acc.Haogan[(int)EnumNPCMenpai.Wudang]);
            // The bought page count matches the server record.
            Assert.Equal(_acc.Cangjingge.Single(c => c.Key == key).N, LinS.CangjinggeList.Single(t => t.Data.ZKey == key).Count);
            Assert.Contains("Player", _acc.Xingdong);
        }

        [Fact]
        public void J45_NoScoreStealsNothingAndDagongOffersNoStealing()
        {
            Jianghu jh = Jianghu("Wudangshan", a => a.MenpaiEXP = 1600);
            // The page count before the game, to show that a zero score adds none.
            int pages = LinS.CangjinggeList.Count;
            Touxue(jh).BtnCloseXYX();
            Wait(() => _smf.OnJiesuan.JiesuanOB.activeSelf);
            // With no score the sheet reads "一无所获" and the item panel stays closed.
            Assert.Equal((RenFun.PlayerD.Name + "一无所获", false, pages), (_smf.OnJiesuan.TDescription.text, _smf.OnJiesuan.WupinPanelOB.activeSelf, LinS.CangjinggeList.Count));

            // 大功坊的人不给偷学
            JHRenD dagong = new JHRenD { Shenfen = EnumJHShenfen.MPDizi, Menpai = EnumNPCMenpai.Dagong };
            // Dagong gets the steal function too, yet the menu offers only dialogue.
            dagong.Gongneng.AddRange(new[] { EnumJHRenGN.Duihua, EnumJHRenGN.Touxue });
            // JieshouRenBtn builds the menu buttons from this person's data.
            jh.JieshouRenBtn(dagong, RenFun.GO.SCNPCRenD("YWudangdz"));
            StandIn.Frame();
            Assert.Equal(new[] { "对话" }, JianghuScene.Kids<TempJHRenJiaohuOne>(jh.RenJHParentTS).Select(b => b.GetComponentInChildren<Text>().text));
        }
    }

    /// <summary>The home screen as the Main scene holds it, with the Jianghu road ladder panel it opens.</summary>
    public class JHLScene : MonoBehaviour
    {
        /// <summary>
        /// CreateSceneObject is relied on to fill both fields, since Home reads them right after
        /// creating the object.
        /// </summary>
        public Main Main;
        public OnJHL JHL;
    }
}
