// J22–J34: disciples (roster, line-up, details, skills, equipment, meridians, dismissal) and the sect scene
// (buildings, roles, tavern, work through the chooser, warehouse, scripture library), after the real login chain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EvlaVia;
using GameServerStandIn;
using TalroDor.JumpJumpJump;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the Menpai scene holds, and the generic disciple list with its row template.</summary>
    public class SectScene : MonoBehaviour
    {
        public Menpai Menpai;
        public OnShowDiziList DiziList;
        public OnTempDiziListOne DiziListOne;
        public CubeElement Cube;
    }

    /// <summary>
    /// Every test calls Open first, which sets _smf and _acc. Reload, Toasts and the direct checks
    /// on the server record all depend on those two.
    /// </summary>
    public class SectTests
    {
        private SceneManagerFun _smf;
        private Account _acc;

        /// <summary>Logged in to Main with these disciples (NPC keys) added to the record and loaded.</summary>
        private void Open(params string[] CoDizi)
        {
            _smf = Host.LoggedIn();
            // _acc is the server's record of the logged-in user. Tests change it through Reload or
            // compare it with client state after each reply.
            _acc = Host.Server.FindAccount(LinS.UserId);
            // The disciples are added through Reload, so the client loads them from the record the
            // same way login does.
            Reload(a => a.Dizi.AddRange(CoDizi.Select(GameData.NewDizi)));
        }

        /// <summary>Changes the account record, then loads it again as login does (1006) and refills the warehouse.</summary>
        private void Reload(Action<Account> CoChange)
        {
            Host.Reload(_acc, CoChange);
            _smf.WPSCWupin();
        }

        /// <summary>The Menpai scene entered from Main (BtnZongmen), its lists as the scene holds them.</summary>
        private Menpai OpenMenpai()
        {
            // The lists are filled with fresh children in the counts the tests index. There are 13
            // building panels and names for the J29 loop, 14 positions, 3 tabs and 6 role texts.
            _smf.LoadScene("Menpai");
            SectScene s = StandIn.CreateSceneObject<SectScene>();
            Menpai m = s.Menpai;
            m.KaiguanList = new List<GameObject>();
            m.LeibieTGList = Make(3, i => Child(m, "TG" + i).AddComponent<Toggle>());
            m.LeibieJTOBList = Make(3, i => Child(m, "JT" + i));
            m.JianzhuWZList = Make(14, i => Child(m, "WZ" + i).transform);
            m.Jian3DNameList = Make(13, i => Child(m, "N" + i));
            m.UIJianzhuList = Make(13, i => Child(m, "UI" + i));
            m.ZhiwuTList = Make(6, i => Child(m, "ZW" + i).AddComponent<Text>());
            // The object is activated only after every list is assigned, so code that runs on
            // enable finds them filled.
            m.gameObject.SetActive(true);
            return m;
        }

        /// <summary>Opens building i as BtnChooseJuti does once the camera has arrived.</summary>
        private static void Juti(Menpai CoM, int CoI)
        {
            // The panel does not appear in the same call, so the helper waits until it is active.
            CoM.BtnChooseJuti(CoI);
            Assert.True(StandIn.RunUntil(() => CoM.UIJianzhuList[CoI].activeSelf));
        }

        private static List<T> Make<T>(int CoN, Func<int, T> CoF)
        {
            // Builds CoN items by calling CoF with 0 to CoN - 1.
            return Enumerable.Range(0, CoN).Select(CoF).ToList();
        }

        private static GameObject Child(Component CoParent, string CoName)
        {
            GameObject go = new GameObject(CoName);
            // worldPositionStays is false, so the child keeps its local position under the parent.
            go.transform.SetParent(CoParent.transform, false);
            return go;
        }

        /// <summary>The rows under a list parent once the cleared ones are gone.</summary>
        private static List<T> Rows<T>(Transform CoParent) where T : Component
        {
            // One frame runs first so that children destroyed by a list refresh no longer count. A
            // child without T gives a null entry.
            StandIn.Frame();
            return Enumerable.Range(0, CoParent.childCount).Select(i => CoParent.GetChild(i).GetComponent<T>()).ToList();
        }

        /// <summary>The toasts queued or showing.</summary>
        private List<string> Toasts() => Host.Toasts(_smf);

        private static RenD Dizi(string CoKey)
        {
            // Returns the first loaded disciple with that key, or null if there is none.
            return LinS.DiziList.Find(d => d.ZKey == CoKey);
        }

        private static void Wait(Func<bool> CoDone)
        {
            // Fails the test if CoDone never becomes true.
            Assert.True(StandIn.RunUntil(CoDone));
        }

        [Fact]
        public void J22RosterListsTheLeaderFirstThenDisciplesByQuality()
        {
            // Disciples are added as W, Y, G but listed Player, Y, G, W, so the order does not
            // follow insertion.
            Open("WDaotong", "YWudangdz", "GQuanzhendz");
            // Activating the roster object is what fills its rows.
            _smf.MainDiziOB.SetActive(true);
            OnAllDizi ad = _smf.OnAllDizi;
            List<OnTempAllDiziOne> rows = Rows<OnTempAllDiziOne>(ad.AllDiziParentTS);
            Assert.Equal(new[] { "Player", "YWudangdz", "GQuanzhendz", "WDaotong" }, rows.Select(r => r.MeRenD.ZKey));
            Assert.Same(RenFun.PlayerD, rows[0].MeRenD);
            // 新弟子带着 NPC 表里的天赋（武当弟子 TF5）
            Assert.Equal("剑心通明", rows[1].RenTianfuName.text);
            rows[1].BtnMe();
            Assert.True(_smf.OnShowDizi.gameObject.activeSelf);
            Assert.Equal(Dizi("YWudangdz").Name, _smf.OnShowDizi.DiziName.text);
            ad.BtnCloseDizi();
            Assert.False(_smf.MainDiziOB.activeSelf);

            // 通用弟子列表：加掌门时掌门在首行，选择模式有选择按钮；空列表不加掌门时显示无弟子
            SectScene s = StandIn.CreateSceneObject<SectScene>();
            s.DiziList.TempDiziListOne = s.DiziListOne.gameObject;
            // The two true flags add the leader and turn on choosing. Three disciples plus the
            // leader give four rows, with the leader first.
            s.DiziList.ZInit(LinS.DiziList, "弟子", true, true);
            List<OnTempDiziListOne> l = Rows<OnTempDiziListOne>(s.DiziList.DiziListContentTS);
            Assert.Equal(4, l.Count);
            Assert.Same(RenFun.PlayerD, l[0].MeRenD);
            Assert.True(l[0].ChooseBtnOB.activeSelf);
            s.DiziList.ZInit(new List<RenD>(), "弟子", false, false);
            Assert.True(s.DiziList.NoDiziOB.activeSelf);
            Assert.Empty(Rows<OnTempDiziListOne>(s.DiziList.DiziListContentTS));
        }

        [Fact]
        public void J23LineupTakesFourAndConfirmSends1031()
        {
            Open("WDaotong", "WXiaohunh", "GQuanzhendz", "GQufeiyan", "CZengsi");
            // Main.MBBuzhen
            _smf.MainDiziOB.SetActive(true);
            OnAllDizi ad = _smf.OnAllDizi;
            // Tab 1 lists the disciples that are not yet in the line-up, five here.
            ad.TGDizi(1);
            List<OnTempCZDiziListOne> pick = Rows<OnTempCZDiziListOne>(ad.CZDiziListParentTS);
            Assert.Equal(5, pick.Count);
            pick.ForEach(p => p.BtnMe());
            Assert.Equal(pick.Take(4).Select(p => p.MeRenD), LinS.ChuzhanDiziList);
            StandIn.Frame();
            // A picked row is destroyed, so after a frame the fourth row compares equal to null.
            // The fifth, refused because four were already up, remains.
            Assert.True(pick[3] == null && pick[4] != null && ad.BtnConfirmChangeOB.activeSelf);
            OnChuzhanUpOne up = ad.UPCZDiziOBList[0].transform.parent.GetComponent<OnChuzhanUpOne>();
            // Taking the first one down leaves three up, and its row returns to the pick list next
            // to the refused fifth.
            up.BtnXiachang();
            Assert.False(up.RenOB.activeSelf);
            Assert.Equal(3, LinS.ChuzhanDiziList.Count);
            Assert.Equal(2, Rows<OnTempCZDiziListOne>(ad.CZDiziListParentTS).Count);
            // 未确认就关上再打开：确认按钮仍在
            ad.BtnCloseDizi();
            _smf.MainDiziOB.SetActive(true);
            Assert.True(ad.BtnConfirmChangeOB.activeSelf);
            ad.BtnConfirmChange();
            // The button hides once the reply arrives, and by then the server line-up matches the
            // local order.
            Wait(() => !ad.BtnConfirmChangeOB.activeSelf);
            Assert.Equal(LinS.ChuzhanDiziList.Select(d => d.ZKey), _acc.Chuzhan);
        }

        [Fact]
        public void J24SkillLoadoutSendsIndexesAndCommitsOnReply()
        {
            Open("WDaotong");
            // Every slot of the leader and of the first disciple is emptied (-1), so any setting
            // counts as a change.
            Reload(a => a.Leader.Set = a.Dizi[0].Set = new[] { -1, -1, -1, -1, -1 });
            OnShowDizi sd = _smf.OnShowDizi;
            _smf.ShowDizi(RenFun.PlayerD);
            Assert.True(sd.DiziSetBtnOB.activeSelf);
            Assert.False(sd.BtnQiansanOB.activeSelf);
            sd.BtnMeSetShow();
            // "ng" lists the inner skills the leader has, only SNeigong1 here.
            sd.BtnSetWugong("ng");
            List<OnTempSetSkillOne> ng = Rows<OnTempSetSkillOne>(sd.SetWGParentTS);
            Assert.Equal("SNeigong1", ng.Single().MeSkillD.ZKey);
            ng[0].BtnMe();
            Assert.False(sd.SetWugongListOB.activeSelf);
            sd.BtnSetConfirm();
            Wait(() => !sd.SetWugongOB.activeSelf);
            // The slot stores the skill's index in SkillList, not its key. SNeigong1 at index 0
            // goes to slot 0, giving {0, -1, -1, -1, -1}.
            Assert.Equal(new[] { 0, -1, -1, -1, -1 }, _acc.Leader.Set);
            Assert.Equal(RenFun.PlayerD.SkillList[0].Name, sd.DiziZBNeigong.text);
            Assert.Contains("设置装备技能完成", Toasts());

            // 未改动：不发送，直接收起
            sd.BtnMeSetShow();
            // With no change, no request is sent and the panel hides at once, so no Wait is
            // needed.
            sd.BtnSetConfirm();
            Assert.False(sd.SetWugongOB.activeSelf);

            // 弟子的下标以 '=' 连接，服务器照样接受
            _smf.ShowDizi(Dizi("WDaotong"));
            sd.BtnMeSetShow();
            sd.BtnSetWugong("wq");
            Rows<OnTempSetSkillOne>(sd.SetWGParentTS).Single().BtnMe();
            sd.BtnSetConfirm();
            // The disciple's weapon skill goes to slot 3, and the stored 1 is its index in that
            // disciple's own skill list.
            Wait(() => _acc.Dizi[0].Set[3] == 1);

            // 全部武功列表，点一行看详情（非藏经阁，不可参悟）
            sd.BtnShowAllSkill();
            List<OnTempAllSkillOne> all = Rows<OnTempAllSkillOne>(sd.DiziAllSkillParentTS);
            // The leader now lists two skills. Opened from here, the sheet hides the comprehend
            // button.
            Assert.Equal(2, all.Count);
            all[1].BtnMe();
            Assert.True(_smf.OnShowSkill.gameObject.activeSelf);
            Assert.False(_smf.OnShowSkill.CJSCanwuOB.activeSelf);

            // 别人的人物只能看
            _smf.ShowDizi(RenFun.GO.SCNPCRenD("WDaotong"));
            // For a character from the NPC table that is not in the sect, every change button is
            // hidden.
            Assert.False(sd.DiziSetBtnOB.activeSelf || sd.BtnGenghuanWeaponOB.activeSelf || sd.BtnChongxueOB.activeSelf || sd.BtnQiansanOB.activeSelf);
        }

        [Fact]
        public void J25SkillSheetShowsTheSectionOfItsType()
        {
            Open();
            OnShowSkill ss = _smf.OnShowSkill;
            SkillD qg = SkillFun.GO.SCSkillD("SQinggong1");
            // Speed scales with level, so Sudu 10 at level 3 is shown as "30".
            qg.Level = 3;
            _smf.ShowSkill(qg, false);
            Assert.True(ss.CJSQinggongOB.activeSelf && !ss.CJSNeigongOB.activeSelf && !ss.CJSWaigongOB.activeSelf);
            Assert.Equal((qg.Sudu * 3) + "", ss.CJSQGSudu.text);

            SkillD jian = SkillFun.GO.SCSkillD("SJian1");
            // Passing true shows the comprehend button, as when the sheet is opened from the
            // library.
            _smf.ShowSkill(jian, true);
            Assert.True(ss.CJSWaigongOB.activeSelf && ss.CJSCanwuOB.activeSelf);
            Assert.Equal("需求御剑：", ss.CJSWGNeedXSName.text);
            Assert.True(ss.CJSJuezhaoOBList[0].activeSelf && !ss.CJSJuezhaoOBList[1].activeSelf);
            // Slot 1 has no special move, so pressing it opens nothing, while slot 0 opens its
            // sheet.
            ss.BtnShowJuezhao(1);
            Assert.False(_smf.OnShowJuezhao.gameObject.activeSelf);
            ss.BtnShowJuezhao(0);
            Assert.True(_smf.OnShowJuezhao.gameObject.activeSelf);
            Assert.Equal(jian.JuezhaoList[0].Name, _smf.OnShowJuezhao.SJuezhaoName.text);
            // A move with IsQuanti shows "全体", and otherwise "单体".
            Assert.Equal(jian.JuezhaoList[0].IsQuanti ? "全体" : "单体", _smf.OnShowJuezhao.SJuezhaoQuandan.text);
            _smf.OnShowJuezhao.BtnCloseShowJuezhao();

            // A special ability key shows the ability section and hides the outer-skill one.
            _smf.ShowSkill(SkillFun.GO.SCSkillD("TFoguang"), false);
            Assert.True(ss.CJSTejiOB.activeSelf && !ss.CJSWaigongOB.activeSelf);
            Assert.Equal(ZFun.GO.GetTejiName("TFoguang"), ss.CJSTJName.text);
            ss.BtnCloseShowSkill();
            Assert.False(ss.gameObject.activeSelf);
        }

        [Fact]
        public void J26EquipSwapsWithTheWarehouseAndUnequipReturnsIt()
        {
            Open();
            // One spare weapon is placed in the warehouse so the change list has exactly one row.
            Reload(a => a.Equips.Add(new Item("EJian2", 1)));
            OnShowDizi sd = _smf.OnShowDizi;
            RenD p = RenFun.PlayerD;
            _smf.ShowDizi(p);
            sd.BtnShowWeapon();
            // Opened from a character, the item sheet hides the dismantle button that the
            // warehouse sheet shows.
            Assert.True(_smf.OnShowItem.gameObject.activeSelf && !_smf.OnShowItem.ZBFenjieBtnOB.activeSelf);
            sd.BtnChangeWeapon();
            OnTempSetEquipOne row = Rows<OnTempSetEquipOne>(sd.SetEquipParentTS).Single();
            Assert.Equal("EJian2", row.MeEquipD.ZKey);
            row.BtnMe();
            Wait(() => p.ZBWeapon.ZKey == "EJian2");
            Assert.False(sd.SetEquipListOB.activeSelf);
            // Equipping swaps: the old EJian1 goes into the warehouse and EJian2 leaves it. The
            // server stores the new weapon as "key^level".
            Assert.Equal(new[] { "EJia1", "EJian1" }, LinS.EquipList.Select(e => e.ZKey));
            Assert.Equal("EJian2^1", _acc.Leader.Weapon);

            // 卸下：回到仓库，列表重开
            sd.BtnXiexiaEquip();
            Wait(() => p.ZBWeapon.ZKey.Length == 0);
            Assert.Contains(LinS.EquipList, e => e.ZKey == "EJian2");
            Assert.Equal("None", _acc.Leader.Weapon);
            Assert.Equal(2, Rows<OnTempSetEquipOne>(sd.SetEquipParentTS).Count);
            Assert.False(sd.DiziZBWeaponIMG.gameObject.activeSelf);

            // 衣甲：IsWeapon 0，换下的布衣回仓库
            sd.BtnChangeArmor();
            Rows<OnTempSetEquipOne>(sd.SetEquipParentTS).Single().BtnMe();
            Wait(() => p.ZBArmor.ZKey == "EJia1");
            Assert.Equal("EJia1^1", _acc.Leader.Armor);
            Assert.Contains(_acc.Equips, e => e.Key == "EYi1");
        }

        [Fact]
        public void J27MeridianTrainingChecksQualityLingjingAndTheCap()
        {
            Open("WDaotong", "YWudangdz");
            OnShowDizi sd = _smf.OnShowDizi;
            _smf.ShowDizi(Dizi("WDaotong"));
            // This disciple is below the required quality, so the panel stays shut and a toast
            // explains why.
            sd.BtnChongxue();
            Assert.False(sd.ChongxueOB.activeSelf);
            Assert.Contains("黄色品质以上的弟子才可以冲穴", Toasts());

            _smf.ShowDizi(Dizi("YWudangdz"));
            sd.BtnChongxue();
            Assert.True(sd.ChongxueOB.activeSelf);
            Assert.Equal("1920", sd.TMaiExpUp.text);
            // Training costs 200 lingjing. 150 is refused, while 500 drops to 300 after one
            // training.
            LinS.Lingjing = 150;
            sd.BtnChongxueNei();
            Assert.Contains("灵晶不足200，无法冲穴", Toasts());
            LinS.Lingjing = 500;
            // Index 2 selects Chongmai, and one training adds 10 to it, both locally and in the
            // server's Xue[2].
            sd.SwitchXue(2, "");
            Assert.Equal(ZFun.GO.GetXueName(EnumXue.Chongmai), sd.TMaiName.text);
            sd.BtnChongxueNei();
            Wait(() => LinS.Lingjing == 300);
            Assert.Equal(10, Dizi("YWudangdz").XueDic[EnumXue.Chongmai]);
            Assert.Equal("10", sd.TMaiExp.text);
            Assert.Equal(10, _acc.Dizi[1].Xue[2]);

            // 已通窍的经脉不再冲
            Reload(a => a.Dizi[1].Xue[3] = 1920);
            _smf.ShowDizi(Dizi("YWudangdz"));
            sd.BtnChongxue();
            sd.SwitchXue(3, "");
            sd.BtnChongxueNei();
            Assert.Contains("此条经脉已经通窍，无需冲穴了", Toasts());
            sd.BtnCloseChongxue();
            Assert.False(sd.ChongxueOB.activeSelf);

            // 掌门的经脉到 4000 即通窍
            Reload(a => a.Leader.Xue[0] = 4000);
            _smf.ShowDizi(RenFun.PlayerD);
            Assert.Equal("1", sd.DiziTongxue.text);
        }

        [Fact]
        public void J28DismissRemovesTheDiscipleAfterConfirm()
        {
            Open("WDaotong", "GQufeiyan");
            // The disciple is also put in the line-up, so dismissing must clear it there too.
            Reload(a => a.Chuzhan.Add("WDaotong"));
            OnShowDizi sd = _smf.OnShowDizi;
            _smf.MainDiziOB.SetActive(true);
            _smf.ShowDizi(RenFun.PlayerD);
            // The leader cannot be dismissed, so the confirm panel stays hidden.
            sd.BtnQiansan();
            Assert.False(sd.QiansanConfirmOB.activeSelf);

            _smf.ShowDizi(Dizi("WDaotong"));
            Assert.True(sd.BtnQiansanOB.activeSelf);
            sd.BtnQiansan();
            Assert.True(sd.QiansanConfirmOB.activeSelf);
            sd.BtnQiansanNo();
            Assert.False(sd.QiansanConfirmOB.activeSelf);
            sd.BtnQiansan();
            sd.BtnQiansanConfirm();
            // The detail panel closes on the reply, and the roster and line-up lose the disciple
            // locally and on the server.
            Wait(() => !sd.gameObject.activeSelf);
            Assert.Equal(new[] { "GQufeiyan" }, LinS.DiziList.Select(d => d.ZKey));
            Assert.Empty(LinS.ChuzhanDiziList);
            Assert.False(_smf.MainDiziOB.activeSelf);
            Assert.Single(_acc.Dizi);
            Assert.Empty(_acc.Chuzhan);
        }

        [Fact]
        public void J29BuildingsShowAndUpgradeAfterTheCostChecks()
        {
            Open();
            Menpai m = OpenMenpai();
            Assert.Equal(LinS.MenpaiName, m.TextMenpaiName.text);
            // Each building opens only its own panel, so after each step exactly index i is
            // active.
            for (int i = 0; i < 13; i++)
            {
                Juti(m, i);
                Assert.Equal(new[] { i }, Enumerable.Range(0, 13).Where(k => m.UIJianzhuList[k].activeSelf));
            }
            Juti(m, 0);
            Assert.Equal("1", m.ZhengdianLevel.text);
            Assert.Equal("200", m.ZhengdianUpEXP.text);

            // 铜钱不够（非基础目标，10级：200+250）；其他建筑不能超过正殿
            LinS.JQMubiao = EnumMubiao.Dizi;
            LinS.JianzhuLevelDic[EnumJianzhu.Zhengdian] = 10;
            LinS.Tongqian = 100;
            // 100 copper is below the 450 needed.
            m.BtnShengji(0);
            Assert.Contains("你的铜钱不够，需要450", Toasts());
            // 40级以上付银票（50级：50+75）
            LinS.JianzhuLevelDic[EnumJianzhu.Zhengdian] = 50;
            LinS.Yinpiao = 100;
            LinS.Yingxiongling = 1000;
            m.BtnShengji(0);
            Assert.Contains("你的银票不够，需要125", Toasts());
            LinS.JQMubiao = EnumMubiao.Jichu;
            LinS.JianzhuLevelDic[EnumJianzhu.Zhengdian] = 1;
            LinS.Tongqian = 1000;
            // Building 1 at level 1 may not pass the main hall, which is also at level 1.
            m.BtnShengji(1);
            Assert.Contains("所有建筑不能超过正殿的等级", Toasts());

            // 服务器上正好 200：升级后余 0，本地也取 0
            _acc.Tongqian = 200;
            m.BtnShengji(0);
            // The waiting overlay shows while the request is in flight.
            Assert.True(_smf.YanshiOB.activeSelf);
            Wait(() => m.ZhengdianLevel.text == "2");
            Assert.Equal(0, LinS.Tongqian);
            Assert.Equal(2, _acc.Jianzhu[0]);
            Assert.Equal(ZFun.GO.GetJianzhuName(EnumJianzhu.Zhengdian) + "升级", _smf.OnTishiUI.DaTishiTextDa.text);
            Assert.Equal("0", m.TTongqian.text);

            m.BtnCloseJuti();
            Assert.False(m.UIJianzhuBG.activeSelf);
            m.BtnFanhuiSY();
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void J30SectInfoAndRoleAssignmentThroughTheChooser()
        {
            Open("WDaotong", "GQufeiyan");
            Menpai m = OpenMenpai();
            Juti(m, 0);
            m.TGZhengdian(1);
            // The count is shown with two digits: the leader plus two disciples gives "03", and
            // later ten gives "10".
            Assert.Equal("03", m.TMPXXRenshu.text);
            Assert.Equal(LinS.MenpaiName, m.TMPXXName.text);
            m.TGZhengdian(2);
            Assert.Equal(RenFun.PlayerD.Name, m.ZhiwuTList[0].text);
            // A role slot with nobody in it shows an empty text.
            Assert.Equal("", m.ZhiwuTList[2].text);

            // Slot 3 opens the chooser for that role, listing the leader and both disciples.
            m.BtnChangeZhiwu(3);
            Assert.Equal(EnumZhiwu.Youhufa, LinS.DiziToZhiwu);
            Assert.True(_smf.OnChooseDZZJ.gameObject.activeSelf);
            List<OnTempChooseZJOne> rows = Rows<OnTempChooseZJOne>(_smf.OnChooseDZZJ.DiziListContentTS);
            Assert.Equal(3, rows.Count);
            // The leader is refused locally. The disciple is assigned once the reply comes back.
            rows[0].BtnMeChoose();
            Assert.Contains("掌门不能兼任其他职务", Toasts());
            rows[1].BtnMeChoose();
            Wait(() => LinS.ZhiwuList[3] == "WDaotong");
            Assert.False(_smf.OnChooseDZZJ.gameObject.activeSelf);
            Assert.Equal(Dizi("WDaotong").Name, m.ZhiwuTList[3].text);
            Assert.Equal("WDaotong", _acc.Zhiwu[3]);

            // 九名弟子连掌门共十人
            Reload(a => a.Dizi.AddRange(new[] { "WHdh", "WHongrenx", "WHongreny", "WHuangtianl", "WHuitu", "WJianhudz", "WLeimeng" }.Select(GameData.NewDizi)));
            m.TGZhengdian(1);
            Assert.Equal("10", m.TMPXXRenshu.text);
        }

        [Fact]
        public void J31TavernRecruitRefusals()
        {
            Open();
            Menpai m = OpenMenpai();
            Juti(m, (int)EnumJianzhu.Jiuguan);
            // With total round 10 and recruit round 9 the label shows "1", and ordinary recruiting
            // is refused locally.
            LinS.HuiheDic[EnumHuihe.Zong] = 10;
            LinS.HuiheDic[EnumHuihe.Zhaomu] = 9;
            m.TGJiuguan(1);
            Assert.Equal("1", m.JiuguanZhaomuHuiheT.text);
            m.BtnPutongZhaomu();
            Assert.Contains("现在酒馆还没来江湖人物", Toasts());
            // The waiting overlay stays hidden, so no request was sent.
            Assert.False(_smf.YanshiOB.activeSelf);

            LinS.Yuanbao = 1;
            m.BtnYuanbaoZhaomu();
            Assert.Contains("你没有足够的元宝", Toasts());

            // 客户端以为到了回合，服务器说没到：2
            Reload(a => a.HuiheZhaomu = a.HuiheZong);
            LinS.HuiheDic[EnumHuihe.Zhaomu] = LinS.HuiheDic[EnumHuihe.Zong] - 2;
            m.TGJiuguan(1);
            m.BtnPutongZhaomu();
            Wait(() => Toasts().Contains("未到招募回合"));
            Assert.False(m.ShowZhaomuOB.activeSelf);
        }

        [Fact]
        public void J31TavernRecruitOutcomesAndTakingIn()
        {
            Open();
            Menpai m = OpenMenpai();
            Juti(m, (int)EnumJianzhu.Jiuguan);
            // 每位都差一片：这次必定收录
            Reload(a => a.Yingxiongp.AddRange(GameData.Pool.Select(p => new Item(p[0], GameData.NeedCount[GameData.PinzhiOf(p[0])] - 1))));
            m.TGJiuguan(1);
            m.BtnPutongZhaomu();
            Wait(() => m.ShowZhaomuOB.activeSelf);
            Assert.True(m.SZMZhaoruOB.activeSelf && !m.SZMLuruOB.activeSelf);
            Assert.Equal("成功收录！", m.TSZMCount.text);
            // Recruiting moves the recruit round up to the total round.
            Assert.Equal(LinS.HuiheDic[EnumHuihe.Zong], LinS.HuiheDic[EnumHuihe.Zhaomu]);
            string key = _acc.Yingxiongp.Single(y => y.N == -1).Key;
            m.BtnSZMZhaoru();
            Wait(() => LinS.DiziList.Count == 1);
            Assert.Equal(key, LinS.DiziList[0].ZKey);
            Assert.Equal(key, _acc.Dizi.Single().ZKey);

            // 新人物：记一片，显示进度
            Reload(a => a.Yingxiongp.Clear());
            // With an empty record the drawn character is new. One fragment is recorded, and the
            // panel offers recording instead of closing.
            m.BtnYuanbaoZhaomu();
            Wait(() => m.ShowZhaomuOB.activeSelf);
            Assert.Equal(8, LinS.Yuanbao);
            Assert.Equal("1", m.TSZMCount.text);
            TupleSP<RenD, int> yx = LinS.YingxiongpList.Single();
            Assert.Equal("1/" + ZFun.GO.GetPinzhiNeedCount(yx.Data.Pinzhi), m.TSZMYXP.text);
            Assert.True(m.SZMLuruOB.activeSelf && !m.SZMCloseOB.activeSelf);
            m.BtnSZMClose();

            // 已收录
            Reload(a => a.Yingxiongp = GameData.Pool.Select(p => new Item(p[0], -1)).ToList());
            m.BtnYuanbaoZhaomu();
            Wait(() => m.ShowZhaomuOB.activeSelf);
            Assert.Equal("英雄谱已收录此弟子", m.TSZMCount.text);
            Assert.True(m.SZMCloseOB.activeSelf && !m.SZMZhaoruOB.activeSelf);

            // 门派满员
            Reload(a => a.Dizi.AddRange(Enumerable.Range(2, 11).Select(i =>
            {
                Fighter f = GameData.NewDizi("WDaotong");
                f.ZKey += "_" + i;
                return f;
            })));
            m.BtnSZMZhaoru();
            Assert.Contains("门派弟子已经满了", Toasts());
        }

        [Fact]
        public void J32WorkThroughTheChooserCreditsTheSect()
        {
            Open("WDaotong", "WXiaohunh", "GQuanzhendz", "GQufeiyan");
            // The leader has already acted, so the chooser lists only the four disciples.
            Reload(a => a.Xingdong.Add("Player"));
            Menpai m = OpenMenpai();
            OnChooseDZZJ ch = _smf.OnChooseDZZJ;
            Juti(m, (int)EnumJianzhu.Shoulie);
            m.TGShoulie(1);
            Assert.Equal("Shoulie", LinS.DiziToString);
            List<OnTempChooseZJOne> rows = Rows<OnTempChooseZJOne>(ch.DiziListContentTS);
            Assert.Equal(4, rows.Count);
            RenD d = rows[0].MeRenD;
            rows[0].BtnMeChoose();
            Wait(() => LinS.Pige == 120);
            Assert.Contains(d.ZKey, LinS.HaveXingdongL);
            Assert.Equal(d.Name + "狩猎归来", _smf.OnJiesuan.TDescription.text);
            _smf.OnJiesuan.BtnCloseJiesuan();
            // A disciple who has acted drops out of the chooser, leaving three.
            Assert.Equal(3, Rows<OnTempChooseZJOne>(ch.DiziListContentTS).Count);
            // 今日已行动：服务器答 2
            _smf.JieshouChooseDizi(d);
            Wait(() => Toasts().Contains("该弟子今日已经完成行动"));

            // The values are taken as a snapshot so each job's gain is a difference. Copper rises
            // 100, iron 20 and research 20, and sect experience rises 50 over the three jobs
            // together.
            int tq = LinS.Tongqian, tk = LinS.Tiekuang, yj = LinS.Yanjiudian, sw = LinS.MenpaiEXP;
            Juti(m, (int)EnumJianzhu.Jiuguan);
            m.TGJiuguan(2);
            Rows<OnTempChooseZJOne>(ch.DiziListContentTS)[0].BtnMeChoose();
            Wait(() => LinS.Tongqian == tq + 100);
            Juti(m, (int)EnumJianzhu.Kuangchang);
            m.TGKuangchang(1);
            Rows<OnTempChooseZJOne>(ch.DiziListContentTS)[0].BtnMeChoose();
            Wait(() => LinS.Tiekuang == tk + 20);
            Juti(m, (int)EnumJianzhu.Lilian);
            m.TGLilian(1);
            Rows<OnTempChooseZJOne>(ch.DiziListContentTS)[0].BtnMeChoose();
            Wait(() => LinS.Yanjiudian == yj + 20);
            Assert.Equal(sw + 50, LinS.MenpaiEXP);
            // 人人都已行动
            _smf.ShowChooseDizi(true);
            Assert.True(ch.NoDiziOB.activeSelf);
            Assert.Empty(Rows<OnTempChooseZJOne>(ch.DiziListContentTS));
        }

        [Fact]
        public void J32DrillHallOpensTheMiniGameAndCreditsTheScore()
        {
            Open();
            // 小游戏的场景物体（J51 另测）：计分界面、方块模板、颜色、音源
            GameManager moban = _smf.XYXGameManager;
            StandIn.CreateSceneObject<TalroDor.UI.UIController>().transform.SetParent(moban.transform, false);
            moban.cubePrefab = StandIn.CreateSceneObject<SectScene>().Cube.transform;
            moban.cubePrefab.SetParent(moban.transform, false);
            moban.shapeColors = new[] { Color.white };
            moban.gameObject.AddComponent<AudioSource>();
            Menpai m = OpenMenpai();
            Juti(m, (int)EnumJianzhu.Yanwu);
            m.TGYanwu(1);
            Assert.Equal("Yanwu", LinS.DiziToString);
            Rows<OnTempChooseZJOne>(_smf.OnChooseDZZJ.DiziListContentTS)[0].BtnMeChoose();
            // Choosing a disciple here closes the chooser and starts the mini-game at difficulty
            // 5.
            Assert.False(_smf.OnChooseDZZJ.gameObject.activeSelf);
            Assert.True(LinS.IsInXYX);
            Assert.Equal(5, LinS.XYXNandu);
            // Single over active managers picks the running game, and fails if none or several are
            // active.
            GameManager gm = UnityEngine.Object.FindObjectsOfType<GameManager>().Single(g => g.gameObject.activeInHierarchy);
            Assert.Equal("5", gm.NanduT.text);

            RenD p = RenFun.PlayerD;
            int exp = p.EXP, sexp = p.SkillList[0].EXP;
            // 游戏结束得 30 分，点关闭
            gm.point = 30;
            gm.DOGameOver();
            gm.BtnCloseXYX();
            Wait(() => LinS.Yanjiudian == 130);
            Assert.False(LinS.IsInXYX);
            Assert.Equal(exp + 300, p.EXP);
            Assert.Equal(sexp + 300, p.SkillList[0].EXP);
            Assert.Equal(p.EXP, _acc.Leader.Exp);
            // The server record and the acted list are updated from the same reply.
            Assert.Contains("Player", LinS.HaveXingdongL);
        }

        [Fact]
        public void J33WarehouseEquipmentDismantleAndStrengthen()
        {
            Open();
            Reload(a => a.Equips.AddRange(new[] { new Item("EJian2", 1), new Item("EDao1", 1) }));
            // Main.MBInfoCangku
            _smf.ShowWupin(true);
            List<OnGrid> g = Rows<OnGrid>(_smf.WupinParentTS);
            // Grids 0 to 24 are open and 25 onward are locked. Pressing a locked grid opens
            // nothing.
            Assert.True(g[99].IsLocked && !g[24].IsLocked && g[25].IsLocked);
            g[99].BtnMe();
            Assert.False(_smf.OnShowItem.gameObject.activeSelf);
            // The starting EJia1 comes first, followed by the two added items in the order they
            // were added.
            Assert.Equal(new[] { "EJia1", "EJian2", "EDao1" }, g.Take(3).Select(x => x._equipd.ZKey));
            g[0].BtnMe();
            OnShowItem si = _smf.OnShowItem;
            Assert.True(si.gameObject.activeSelf && si.ZBFenjieBtnOB.activeSelf);
            Assert.Equal("防御", si.ZBMainshuxing.text);

            // Strengthening spends silver notes and hides, and raises the level on the server too.
            _smf.BtnQianghua();
            Wait(() => si.ZBQianghuaLevel.text == "2");
            Assert.Equal(95, LinS.Yinpiao);
            Assert.Equal(90, LinS.Pige);
            Assert.Equal(2, _acc.Equips[0].N);
            // 绿色2级：价值 2×2×(2/2) = 4
            Assert.Equal(4, LinS.EquipList.Find(e => e.ZKey == "EJia1").Jiazhi);
            // Dismantling removes the armor and adds its lingjing, then closes the sheet.
            _smf.BtnFenjie();
            Wait(() => !si.gameObject.activeSelf);
            Assert.Equal(540, LinS.Lingjing);
            Assert.DoesNotContain(LinS.EquipList, e => e.ZKey == "EJia1");

            // 批量分解：绿色（E<种类>1）；冷却；没有青色
            _smf.BtnPLFenjie((int)EnumPinzhi.Green);
            Wait(() => LinS.Lingjing == 560);
            Assert.Equal(new[] { "EJian2" }, LinS.EquipList.Select(e => e.ZKey));
            Assert.Equal(new[] { "EJian2" }, _acc.Equips.Select(e => e.Key));
            _smf.BtnPLFenjie((int)EnumPinzhi.Green);
            Assert.Contains("批量分解冷却中，请稍后再试", Toasts());
            _smf.BtnPLFenjie((int)EnumPinzhi.Cyan);
            Assert.Contains("仓库中没有此品质的装备", Toasts());

            // 身上的装备：1055
            _smf.ShowDizi(RenFun.PlayerD);
            _smf.OnShowDizi.BtnShowWeapon();
            // The sheet was opened for the equipped weapon, so strengthening costs iron and
            // updates the leader's stored weapon to level 2.
            _smf.BtnQianghua();
            Wait(() => RenFun.PlayerD.ZBWeapon.Level == 2);
            Assert.Equal("EJian1^2", _acc.Leader.Weapon);
            Assert.Equal(90, LinS.Tiekuang);
        }

        [Fact]
        public void J33WarehouseFragmentsCombineWhenEnough()
        {
            Open();
            // There are 50 fragments of SJian2, enough to combine, but only one of SNeigong2.
            Reload(a => a.Cangjingge.AddRange(new[] { new Item("SJian2", 50), new Item("SNeigong2", 1) }));
            List<OnGrid> g = Rows<OnGrid>(_smf.WupinParentTS);
            OnGrid jian = g.Single(x => x._cailiaoD.ValueZKey == "SJian2"), ng = g.Single(x => x._cailiaoD.ValueZKey == "SNeigong2");
            Assert.Equal("50", jian.TCount.text);
            ng.BtnMe();
            Assert.Equal(EnumItemType.Canye, ng._type);
            // Combining acts on the last grid pressed, so SNeigong2 is refused until SJian2 is
            // selected.
            _smf.BtnCailiaoHecheng();
            Assert.Contains("数量不足，需要50个", Toasts());
            jian.BtnMe();
            _smf.BtnCailiaoHecheng();
            Wait(() => !_smf.OnShowItem.gameObject.activeSelf);
            // Once combined, the entry's count becomes -1 locally and on the server, and its grid
            // leaves the warehouse.
            Assert.Equal(-1, LinS.CangjinggeList.Single(t => t.Data.ZKey == "SJian2").Count);
            Assert.Equal(-1, _acc.Cangjingge.Single(c => c.Key == "SJian2").N);
            Assert.DoesNotContain(Rows<OnGrid>(_smf.WupinParentTS), x => x._cailiaoD.ValueZKey == "SJian2");
        }

        [Fact]
        public void J34LibraryGridOpensTheSkillAndComprehendTeachesIt()
        {
            Open("WDaotong");
            Menpai m = OpenMenpai();
            Juti(m, (int)EnumJianzhu.Cangjing);
            m.TGCJ(1);
            Assert.True(_smf.CJOB.activeSelf);
            _smf.TGCJType((int)EnumSkillType.Qinggong);
            List<OnCJGrid> g = Rows<OnCJGrid>(_smf.CJParentTS);
            // Each grid's GridNUm equals its index. Grids up to 14 are open and grid 59 is locked.
            Assert.Equal(7, g[7].GridNUm);
            Assert.True(g[59].IsLocked && !g[14].IsLocked);
            g[59].BtnMe();
            Assert.False(_smf.OnShowSkill.gameObject.activeSelf);
            g[0].BtnMe();
            Assert.Equal("SQinggong1", g[0].MeSkillD.ZKey);
            Assert.True(_smf.OnShowSkill.gameObject.activeSelf && _smf.OnShowSkill.CJSCanwuOB.activeSelf);

            // Comprehend opens the chooser in "Canwu" mode for the skill shown.
            _smf.BtnCanwu();
            Assert.Equal("Canwu", LinS.DiziToString);
            List<OnTempChooseZJOne> rows = Rows<OnTempChooseZJOne>(_smf.OnChooseDZZJ.DiziListContentTS);
            // Row 0 is the leader, who already knows the skill. Row 1 learns it, which spends
            // research points and marks the disciple as acted.
            rows[0].BtnMeChoose();
            Assert.Contains(RenFun.PlayerD.Name + "已经会这门武功了", Toasts());
            rows[1].BtnMeChoose();
            Wait(() => Dizi("WDaotong").SkillList.Exists(s => s.ZKey == "SQinggong1"));
            Assert.Equal(50, LinS.Yanjiudian);
            Assert.Contains(_acc.Dizi[0].Skills, s => s.Key == "SQinggong1");
            Assert.Contains("WDaotong", LinS.HaveXingdongL);

            // 武功学满
            Reload(a =>
            {
                a.Xingdong.Clear();
                a.Dizi[0].Skills.Add(new Item("SBingqi1", 0));
            });
            _smf.JieshouSkillBtn(SkillFun.GO.SCSkillD("SNeigong2"));
            _smf.BtnCanwu();
            Rows<OnTempChooseZJOne>(_smf.OnChooseDZZJ.DiziListContentTS)[1].BtnMeChoose();
            Assert.Contains(Dizi("WDaotong").Name + "的武功已经学满了", Toasts());
        }
    }
}
