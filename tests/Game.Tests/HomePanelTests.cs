// J14–J21: the home screen's panels (sign-in, daily activity, ranking, player card, settings, rebirth,
// hero register, skill catalogue), run against the server stand-in after the real login chain.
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
    /// <summary>The Main scene's panels as the scene holds them (inactive until their MB* opener), plus row templates.</summary>
    public class HomePanels : MonoBehaviour
    {
        /// <summary>
        /// The tests set a panel's GameObject active and then read its texts right away, so they
        /// rely on activation to fill each panel from LinS.
        /// </summary>
        public OnQiriQiandao Qiri;
        public OnMeiri Meiri;
        public OnPaihang Paihang;
        public OnSetting Setting;
        public OnZhuanshi Zhuanshi;
        public OnYingxiongP Yingxiong;
        public OnInfoSkill InfoSkill;
        /// <summary>
        /// Open hands each template's GameObject to its panel, and Rows&lt;T&gt; later counts the
        /// copies found under that panel's parent transform.
        /// </summary>
        public TempPHEXPOne PHEXP;
        public TempPHLunjianOne PHLunjian;
        public TempYXOne YX;
        public TempInfoSkillOne SkillOne;
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so the three fields below hold one test's state
    /// and each test must call Open first.
    /// </summary>
    public class HomePanelTests
    {
        private SceneManagerFun _smf;
        private HomePanels _p;
        /// <summary>
        /// The logged-in user's record on Host.Server; tests change it directly or through Reload,
        /// then compare it with the client values in LinS.
        /// </summary>
        private Account _acc;

        /// <summary>Logged in to Main; the panels built with their lists and row templates; the account record.</summary>
        private void Open(string CoSect = "青云门")
        {
            // The sect name is a parameter so that J16 can log in with its own name and find that
            // name on the first ranking row.
            _smf = Host.LoggedIn("张三", CoSect);
            _p = StandIn.CreateSceneObject<HomePanels>();
            // Seven markers, one per sign-in day; J14 counts the active ones to read how many days
            // the panel shows as signed.
            _p.Qiri.QiandaoOKList = Enumerable.Range(0, 7).Select(i => Child(_p.Qiri, "OK" + i)).ToList();
            // Twelve sliders and twelve count texts are built here as fresh children, so the daily
            // panel has an entry to fill for each index.
            _p.Meiri.SliderList = Enumerable.Range(0, 12).Select(i => Child(_p.Meiri, "S" + i).AddComponent<Slider>()).ToList();
            _p.Meiri.TCountList = Enumerable.Range(0, 12).Select(i => Child(_p.Meiri, "T" + i).AddComponent<Text>()).ToList();
            // The ranking, hero and skill panels are handed templates as GameObjects, and their
            // rows are read back as copies under each panel's parent transform.
            _p.Paihang.TempPHEXPOne = _p.PHEXP.gameObject;
            _p.Paihang.TempPHLunjianOne = _p.PHLunjian.gameObject;
            _p.Yingxiong.TempYXOne = _p.YX.gameObject;
            _p.InfoSkill.TempSkillOne = _p.SkillOne.gameObject;
            // Looked up by the user id that login stored in LinS, so this is the same record the
            // server changes when it answers the panels' requests.
            _acc = Host.Server.FindAccount(LinS.UserId);
        }

        /// <summary>
        /// worldPositionStays is false, so the new child keeps its default local transform under
        /// the parent.
        /// </summary>
        private static GameObject Child(Component CoParent, string CoName)
        {
            GameObject go = new GameObject(CoName);
            go.transform.SetParent(CoParent.transform, false);
            return go;
        }

        /// <summary>Changes the account record, then loads it again as login does (1006).</summary>
        private void Reload(Action<Account> CoChange) => Host.Reload(_acc, CoChange);

        /// <summary>The toasts queued or showing (system and normal lines).</summary>
        private List<string> Toasts() => Host.Toasts(_smf);

        private void Wait(Func<bool> CoDone)
        {
            // StandIn.RunUntil returns false when its frame limit passes first, and that fails the
            // test.
            Assert.True(StandIn.RunUntil(CoDone));
        }

        /// <summary>Frames with time for a reply that should not come.</summary>
        private static void Idle()
        {
            // The condition never holds, so all 60 frames run; any reply that arrives in that time
            // is handled before the next assert.
            StandIn.RunUntil(() => false, 60);
        }

        private void WaitToast(string CoText)
        {
            Wait(() => Toasts().Contains(CoText));
        }

        private static List<T> Rows<T>(Transform CoParent) where T : Component
        {
            // Children without a T component are dropped, so only rows of the requested type are
            // returned, in child order.
            return Enumerable.Range(0, CoParent.childCount).Select(i => CoParent.GetChild(i).GetComponent<T>()).Where(r => r != null).ToList();
        }

        [Fact]
        public void J14_SignInMarksTheDayAndPaysOut()
        {
            Open();
            // Two days are already signed and QiriDay is 0, so the next press counts as a new day;
            // the last case in the refusal test resets the same field to allow another press.
            Reload(a => { a.QiriInt = 2; a.QiriDay = 0; });
            _p.Qiri.gameObject.SetActive(true);
            // Reload runs before the panel is activated, so the panel shows the two signed days
            // from the reloaded record.
            Assert.Equal(2, _p.Qiri.QiandaoOKList.Count(o => o.activeSelf));
            int tongqian = LinS.Tongqian;

            _p.Qiri.BtnQiandao();
            // The press sends a request, so the client count reaches 3 only after the reply has
            // arrived.
            Wait(() => LinS.QiriQiandaoInt == 3);
            Assert.Equal(3, _p.Qiri.QiandaoOKList.Count(o => o.activeSelf));
            Assert.Contains("领取七日签到成功！", Toasts());
            // Signing the third day is expected to pay exactly 500 Tongqian.
            Assert.Equal(tongqian + 500, LinS.Tongqian);
            // Both the day count and the stored day moved forward on the server record.
            Assert.Equal((3, 1), (_acc.QiriInt, _acc.QiriDay));
        }

        [Fact]
        public void J14_SignInRefusalsAndTheSeventhDayHero()
        {
            Open();
            _p.Qiri.gameObject.SetActive(true);
            _p.Qiri.BtnQiandao();
            Wait(() => LinS.QiriQiandaoInt == 1);
            // 同一天再签
            _p.Qiri.BtnQiandao();
            // A second press on the same day is refused.
            WaitToast("今日已签到");
            // Idle gives a wrongly accepted request time to reach the server before the record is
            // checked.
            Idle();
            Assert.Equal(1, _acc.QiriInt);

            // 第七天送英雄；再得一次时已收录
            Reload(a => { a.QiriInt = 6; a.QiriDay = 0; });
            // Starting from six signed days, this press is the seventh.
            _p.Qiri.BtnQiandao();
            Wait(() => LinS.QiriQiandaoInt == 7);
            // Count -1 is how a register entry is marked as collected; the hero tests below set up
            // collected heroes the same way.
            Assert.Contains(LinS.YingxiongpList, y => y.Data.ZKey == "GQufeiyan" && y.Count == -1);
            Assert.Contains("英雄谱中加入曲飞燕，可以在英雄谱中招募了", Toasts());
            // The seventh day is signed again with the hero already in the register, so the
            // already-collected toast is expected instead of a second entry.
            Reload(a => { a.QiriInt = 6; a.QiriDay = 0; });
            _p.Qiri.BtnQiandao();
            WaitToast("英雄谱已经收录此弟子");

            // Only QiriDay is reset, so QiriInt stays at 7 and the press is refused as a finished
            // week.
            Reload(a => a.QiriDay = 0);
            _p.Qiri.BtnQiandao();
            WaitToast("你已完成七日签到");
        }

        [Fact]
        public void J15_DailyRewardIsClaimedAtFortyActivity()
        {
            Open();
            // 送礼（下标 5）算两倍：37 + 2 = 39
            Reload(a => { a.Meiri[0] = 37; a.Meiri[5] = 1; });
            _p.Meiri.gameObject.SetActive(true);
            // The doubled total, 39, is one short of the 40 that the first tier needs.
            Assert.Equal("39", _p.Meiri.ZongText.text);
            _p.Meiri.BtnLingqu(0);
            WaitToast("尚未获得足够活跃度");

            // One Yanwu activity adds 1 at index 0: 37 becomes 38, and the total becomes 40.
            _smf.MeiriAdd(EnumMeiriT.Yanwu);
            Wait(() => LinS.MeiriI[0] == 38);
            int yinpiao = LinS.Yinpiao;
            _p.Meiri.BtnLingqu(0);
            // MeiriLQ[0] set to 1 marks tier one as claimed, on the client and on the record.
            Wait(() => LinS.MeiriLQ[0] == 1);
            Assert.Contains("领取银票20 声望100 研究点10 阅历10", Toasts());
            Assert.Equal(yinpiao + 20, LinS.Yinpiao);
            Assert.Equal(1, _acc.MeiriLQ[0]);

            // 重开面板：已领取；第二档仍需 90
            _p.Meiri.BtnCloseMe();
            _p.Meiri.gameObject.SetActive(true);
            // After reopening, tier one's button reads as claimed and is disabled.
            Assert.Equal(("今日已领取", false), (_p.Meiri.TBtn1.text, _p.Meiri.DownBtn1.interactable));
            Assert.True(_p.Meiri.DownBtn2.interactable);
            // With 40 activity and 90 needed, the record's tier-two flag stays 0 and the generic
            // shortage toast is never shown.
            _p.Meiri.BtnLingqu(1);
            Idle();
            Assert.Equal(0, _acc.MeiriLQ[1]);
            Assert.DoesNotContain("资源不足", Toasts());

            // 只领过第二档：点第三档不动第一档的按钮
            Reload(a => { a.MeiriLQ[0] = 0; a.MeiriLQ[1] = 1; });
            _p.Meiri.BtnCloseMe();
            _p.Meiri.gameObject.SetActive(true);
            _p.Meiri.BtnLingqu(2);
            // Pressing tier three must not disable tier one's button, because tier one is still
            // unclaimed on this record.
            Assert.True(_p.Meiri.DownBtn1.interactable);
        }

        [Fact]
        public void J16_RankingFetchesEachTabOnceAndOpensACard()
        {
            Open("天下第一帮");
            // Large MenpaiEXP and DWFen values are set so that this account is expected first in
            // both rankings.
            Reload(a => { a.MenpaiEXP = 50000000; a.DWFen = 5000000; });
            _p.Paihang.gameObject.SetActive(true);
            // Activating the panel requests the experience ranking, and rows appear only once the
            // reply has been handled.
            Wait(() => Rows<TempPHEXPOne>(_p.Paihang.PHParentTS).Count > 0);
            List<TempPHEXPOne> rows = Rows<TempPHEXPOne>(_p.Paihang.PHParentTS);
            Assert.Equal(LinS.PHExpList.Count, rows.Count);
            // TNum holds 1-based places in list order.
            Assert.Equal(Enumerable.Range(1, rows.Count).Select(i => i.ToString()), rows.Select(r => r.TNum.text));
            // The first row shows this sect's name in the Red quality colour.
            Assert.Equal(("天下第一帮", ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Red)), (rows[0].TMPName.text, rows[0].TMPName.color));

            // Tab 1 is the Lunjian ranking, and it is fetched the first time it is shown.
            _p.Paihang.PHSwitchTG(1, "论剑");
            Wait(() => Rows<TempPHLunjianOne>(_p.Paihang.PHParentTS).Count > 0);
            Assert.Equal("5000000", Rows<TempPHLunjianOne>(_p.Paihang.PHParentTS)[0].TDWFen.text);

            // 已有缓存：切回不再请求，名次不变
            _acc.MenpaiEXP = 0;
            // The record's MenpaiEXP was just zeroed, so a fresh fetch would drop this sect from
            // first place; an unchanged first row shows that the cached list was used.
            _p.Paihang.PHSwitchTG(0, "经验");
            Idle();
            rows = Rows<TempPHEXPOne>(_p.Paihang.PHParentTS);
            Assert.Equal("天下第一帮", rows[0].TMPName.text);
            // Clicking a row opens the player card for the player on that row.
            rows[0].BtnMe();
            Wait(() => _smf.OnPlayerInfo.gameObject.activeSelf);
            Assert.Equal("张三", _smf.OnPlayerInfo.TZJName.text);
        }

        [Fact]
        public void J17_PlayerCardDescribesTheSect()
        {
            Open();
            _acc.Leader.Exp = 5000;
            _acc.MenpaiEXP = 10000;
            // The record is changed without Reload, so the card text has to come from the reply to
            // this request and not from LinS.
            _smf.ShowPlayerInfo(LinS.UserId);
            Wait(() => _smf.OnPlayerInfo.gameObject.activeSelf);
            string s = _smf.OnPlayerInfo.TMiaoshu.text;
            // 5000 经验为 10 级（略有小成），声望 10000 为 11 级
            Assert.Contains("略有小成", s);
            Assert.Contains("十一</color>级", s);
            // MenpaiShane is still 0 here, and it gives the neutral stance wording in its yellow
            // colour.
            Assert.Contains("<color=#F3D00EFF>亦正亦邪", s);
        }

        [Fact]
        public void J17_UnknownPlayerAndEvilSect()
        {
            Open();
            // No account is expected under user id 1, so only the not-found toast appears and the
            // card stays hidden.
            _smf.ShowPlayerInfo(1);
            WaitToast("没有找到这位玩家");
            Assert.False(_smf.OnPlayerInfo.gameObject.activeSelf);

            // A sect morality of -500 selects the evil wording in its red colour.
            _acc.MenpaiShane = -500;
            _smf.ShowPlayerInfo(LinS.UserId);
            Wait(() => _smf.OnPlayerInfo.gameObject.activeSelf);
            Assert.Contains("<color=#F70909FF>心狠手辣", _smf.OnPlayerInfo.TMiaoshu.text);
        }

        [Fact]
        public void J18_PasswordChangeAndVolume()
        {
            Open();
            _p.Setting.gameObject.SetActive(true);
            // The volume slider is expected to start at 0.7, and the account label shows
            // LinS.Passport.
            Assert.Equal((0.7f, LinS.Passport), (_p.Setting.YLSlider.value, _p.Setting.TNowZhanghao.text));
            _p.Setting.MimaIPF.text = "123456";
            _p.Setting.BtnXiugaiMima();
            // Six digits are accepted; the new password is expected in the panel, in PlayerPrefs
            // and on the record.
            Wait(() => LinS.Password == "123456");
            Assert.Equal(("123456", "123456", "123456"), (_p.Setting.TNowMima.text, PlayerPrefs.GetString("Dbdzm1Password"), _acc.Password));
            Assert.Contains("密码修改成功，建议截图保存", Toasts());

            // 音量从 0.1 以下调高时重新放背景乐
            PlayerPrefs.SetFloat("Dbdzm1YL", 0.05f);
            _p.Setting.BtnCloseMe();
            _p.Setting.gameObject.SetActive(true);
            // Reopening reads the volume saved in PlayerPrefs back into the slider.
            Assert.Equal(0.05f, _p.Setting.YLSlider.value);
            _p.Setting.YLSlider.value = 0.5f;
            _p.Setting.YLSliderChange();
            // YLSliderChange applies the slider value to the global volume and saves it under the
            // same key.
            Assert.Equal((0.5f, 0.5f), (AudioController.GetGlobalVolume(), PlayerPrefs.GetFloat("Dbdzm1YL")));
            // One of the three home background tracks is expected to be playing again.
            Assert.Contains(new[] { "BG2", "BG3", "BG4" }, AudioController.IsPlaying);
        }

        [Fact]
        public void J18_PasswordRefusals()
        {
            Open();
            string old = LinS.Password;
            _p.Setting.gameObject.SetActive(true);
            _p.Setting.MimaIPF.text = "12345";
            _p.Setting.BtnXiugaiMima();
            // Five characters are refused at once, because the toast is checked without waiting
            // any frames.
            Assert.Contains("请输入6位数字用作密码", Toasts());
            // 非数字：请求不带密码，服务器拒绝
            _p.Setting.MimaIPF.text = "abcdef";
            // Six letters pass the length check but are refused only by the server's reply.
            _p.Setting.BtnXiugaiMima();
            WaitToast("数据出错，请重启游戏后再次修改");
            // Neither refusal changed the password on the client or on the record.
            Assert.Equal((old, old), (LinS.Password, _acc.Password));
        }

        [Fact]
        public void J19_RebirthResetsTheLeader()
        {
            Open();
            // 声望 60 级、掌门 60 级
            Reload(a => { a.MenpaiEXP = 348100; a.Leader.Exp = 180000; });
            _p.Zhuanshi.gameObject.SetActive(true);
            // The current and needed sect levels and the leader level all read 60 for these
            // values.
            Assert.Equal(("60", "/60", "60"), (_p.Zhuanshi.TNowMenpaiL.text, _p.Zhuanshi.TNeedMenpaiL.text, _p.Zhuanshi.TNowZhangmenL.text));
            // Both level checks pass, so the confirm panel opens.
            _p.Zhuanshi.BtnEenterZS();
            Assert.True(_p.Zhuanshi.QuedingOB.activeSelf);
            // Choice 3 is stored on the record as Xishu 3, and the client reads it back as Andu.
            _p.Zhuanshi.ChanggeXishu(3);
            _p.Zhuanshi.BtnZhuanshi();
            Wait(() => LinS.Zhuanshi == 1);
            // After rebirth the leader has no skills and EXP is back to 1.
            Assert.Empty(RenFun.PlayerD.SkillList);
            Assert.Equal((1, EnumXishuType.Andu), (RenFun.PlayerD.EXP, RenFun.PlayerD.XishuType));
            Assert.Equal((1, 3, 0), (_acc.Zhuanshi, _acc.Leader.Xishu, _acc.Leader.Skills.Count));
            // 打字动画完了收起面板
            Wait(() => !_p.Zhuanshi.gameObject.activeSelf);
            // The large notice shows the rebirth text once the panel has closed.
            Assert.Equal("转世完成", _smf.OnTishiUI.DaTishiTextDa.text);
        }

        [Fact]
        public void J19_RebirthRefusals()
        {
            Open();
            _p.Zhuanshi.gameObject.SetActive(true);
            _p.Zhuanshi.BtnEenterZS();
            // The first press fails on sect level, because a fresh account is far below 60.
            Assert.Contains("门派声望等级不足", Toasts());
            Reload(a => a.MenpaiEXP = 348100);
            _p.Zhuanshi.BtnEenterZS();
            Assert.Contains("掌门实战等级不足", Toasts());
            // Toasts() keeps earlier lines, so each Contains only proves that its own refusal
            // appeared at some point during the test.
            Reload(a => a.Zhuanshi = 5);
            _p.Zhuanshi.BtnEenterZS();
            Assert.Contains("转世最高五转", Toasts());
            // None of the refused presses opened the confirm panel.
            Assert.False(_p.Zhuanshi.QuedingOB.activeSelf);
        }

        [Fact]
        public void J20_SummonACollectedHero()
        {
            Open();
            // A register entry with Count -1 counts as collected.
            Reload(a => a.Yingxiongp.Add(new Item("WDaotong", -1)));
            _p.Yingxiong.gameObject.SetActive(true);
            // One collected hero out of 135 is about 0.7%, which the panel shows as below 1%.
            Assert.Equal("不到1%", _p.Yingxiong.TWanchengdu.text);
            TempYXOne row = Rows<TempYXOne>(_p.Yingxiong.YXSvParentTS).Single();
            Assert.True(row.YishouluOB.activeSelf);
            // Clicking the row fills the summon panel with that hero's name.
            row.BtnMe();
            Assert.Equal("道童", _p.Yingxiong.TZhaohuanName.text);
            _p.Yingxiong.BtnZhaohuan();
            // The summoned disciple appears in LinS and on the record, and the summon panel
            // closes.
            Wait(() => LinS.DiziList.Count == 1);
            Assert.Equal("WDaotong", _acc.Dizi.Single().ZKey);
            Assert.False(_p.Yingxiong.ZhaohuanPanelOB.activeSelf);

            // 已在门派内
            row.BtnMe();
            // The hero is already a disciple, so the refusal toast is checked straight after the
            // press, with no wait.
            _p.Yingxiong.BtnZhaohuan();
            Assert.Contains("该弟子已经在门派阵容内了", Toasts());
        }

        [Fact]
        public void J20_SummonRefusalsAndFullFragments()
        {
            Open();
            Reload(a =>
            {
                // GQuanzhendz has 3 fragments, and GQufeiyan has 10, the full amount.
                a.Yingxiongp.Add(new Item("GQuanzhendz", 3));
                a.Yingxiongp.Add(new Item("GQufeiyan", 10));
            });
            _p.Yingxiong.gameObject.SetActive(true);
            _p.Yingxiong.JieshouYXSwitchTG(1, "绿");
            // Tab 1 lists the green heroes, and one frame lets the list rebuild before its rows
            // are read.
            StandIn.Frame();
            List<TempYXOne> rows = Rows<TempYXOne>(_p.Yingxiong.YXSvParentTS);
            // 3 of 10 fragments are shown, so this hero cannot be summoned yet.
            Assert.Equal("3/10", rows[0].TCount.text);
            rows[0].BtnMe();
            _p.Yingxiong.BtnZhaohuan();
            Assert.Contains("该人物还未收集完成", Toasts());

            // 碎片已够即可招募
            Assert.True(rows[1].YishouluOB.activeSelf);
            // Ten fragments are treated like a collected entry and can be summoned.
            rows[1].BtnMe();
            _p.Yingxiong.BtnZhaohuan();
            Wait(() => LinS.DiziList.Count == 1);

            Reload(a =>
            {
                // Tops the roster up to twelve disciples, where the full-roster refusal is
                // expected.
                for (int i = a.Dizi.Count; i < 12; i++)
                {
                    Fighter f = GameData.NewDizi("WDaotong");
                    f.ZKey = "WDaotong_" + i;
                    a.Dizi.Add(f);
                }
                // A collected white hero to try to summon into the full roster.
                a.Yingxiongp.Add(new Item("WXiaohunh", -1));
            });
            // Tab 0 is the white list, and WXiaohunh is its only row.
            _p.Yingxiong.JieshouYXSwitchTG(0, "白");
            StandIn.Frame();
            Rows<TempYXOne>(_p.Yingxiong.YXSvParentTS).Single().BtnMe();
            _p.Yingxiong.BtnZhaohuan();
            Assert.Contains("门派弟子已经满了，无法传书", Toasts());
        }

        /// <summary>45 catalogue entries from the record, the first n collected.</summary>
        private void Cangjingge(int CoCollected)
        {
            Reload(a =>
            {
                a.Cangjingge.Clear();
                for (int i = 0; i < 45; i++)
                {
                    // Keys cycle through GameData.SkillKeys, and uncollected entries get counts 0
                    // to 4 from i % 5, so entry 40 has count 0.
                    a.Cangjingge.Add(new Item(GameData.SkillKeys[i % GameData.SkillKeys.Length], i < CoCollected ? -1 : i % 5));
                }
            });
        }

        [Fact]
        public void J21_SkillCataloguePages()
        {
            Open();
            Cangjingge(30);
            _p.InfoSkill.gameObject.SetActive(true);
            // 30 collected out of 235 skills is 12.77%, shown truncated as 12%, and a page holds
            // 20 rows.
            Assert.Equal(("12%", "第1页", 20), (_p.InfoSkill.TWanchengdu.text, _p.InfoSkill.TPageI.text, Rows<TempInfoSkillOne>(_p.InfoSkill.ParentTS).Count));
            _p.InfoSkill.BtnNextPage();
            Assert.Equal("第2页", _p.InfoSkill.TPageI.text);
            _p.InfoSkill.BtnNextPage();
            // Page 3 holds entries 40 to 44, so five rows; one frame lets them rebuild.
            StandIn.Frame();
            List<TempInfoSkillOne> rows = Rows<TempInfoSkillOne>(_p.InfoSkill.ParentTS);
            Assert.Equal(("第3页", 5), (_p.InfoSkill.TPageI.text, rows.Count));
            // Entry 40 is uncollected, and 40 % 5 gives it count 0.
            Assert.Equal("0", rows[0].TNowCount.text);
            rows[0].BtnMe();
            Assert.True(_smf.OnShowSkill.gameObject.activeSelf);
            // The skill window opens on the entry at index 40, the first row of page 3.
            Assert.Equal(LinS.CangjinggeList[40].Data.Name, _smf.OnShowSkill.CJSName.text);
        }

        [Fact]
        public void J21_SkillCatalogueEnds()
        {
            Open();
            Cangjingge(0);
            _p.InfoSkill.gameObject.SetActive(true);
            // With no skills collected the rate shows below 1%.
            Assert.Equal("不到1%", _p.InfoSkill.TWanchengdu.text);
            // Page one has no earlier page, so the press is refused.
            _p.InfoSkill.BtnLastPage();
            Assert.Contains("已经是最前页了", Toasts());
            _p.InfoSkill.BtnNextPage();
            _p.InfoSkill.BtnNextPage();
            _p.InfoSkill.BtnNextPage();
            // 45 entries fill three pages of 20, so the third next-page press from page 3 is
            // refused.
            Assert.Contains("已经是最后一页了", Toasts());
            _p.InfoSkill.BtnLastPage();
            // The refused press left page 3 in place, so going back shows page 2.
            Assert.Equal("第2页", _p.InfoSkill.TPageI.text);
        }
    }
}
