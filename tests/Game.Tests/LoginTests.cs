// Tests of the login scene (J01-J05) through Denglu, OnDuihua, SceneManagerFun and the server stand-in.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using EvlaVia;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Every test here except MarqueeAndKickPushesReachTheScreen starts with Host.Reset. Tests that
    /// prepare an account with Host.NewAccount call Reset a second time, so the login screen has to
    /// log in through its own buttons.
    /// </summary>
    public class LoginTests
    {
        //登录场景：SMF 与 Denglu，等公告（1057）回来
        private static Denglu Screen(SceneManagerFun smf = null)
        {
            // A caller that passes its own SceneManagerFun has already built it, and keeps a
            // reference to inspect later, so building is skipped here. Otherwise one is built
            // before the Denglu object is created.
            if (smf == null) Host.BuildSMF();
            Denglu d = StandIn.CreateSceneObject<Denglu>();
            // TNewV stays empty until the announcement reply arrives, so any text there means the
            // screen is ready. If it never fills, RunUntil returns false and the test fails here
            // instead of on a later, less clear assertion.
            Assert.True(StandIn.RunUntil(() => d.TNewV.text.Length > 0));
            return d;
        }

        private static string Xitong()
        {
            // Reads the system toast from the object named SceneManagerFun. Before any toast it is
            // empty, which is why later tests first wait for Length > 0.
            return GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>().OnTishiUI.SystemText.text;
        }

        private static bool OnMain()
        {
            return SceneManager.GetActiveScene().name == "Main";
        }

        [Fact]
        public void AnnouncementShowsItsLinesAndAnotherVersionHidesTheButton()
        {
            GameServer server = Host.Reset();
            Denglu d = Screen();
            // The server joins announcement lines with '|' and the screen shows them on separate
            // lines. An announcement "a|b" is therefore expected as "a\nb".
            Assert.Equal(server.Gonggao.Replace('|', '\n'), d.TGonggao.text);
            Assert.Equal(LinS.VBanben, d.TNowV.text);
            Assert.True(d.BtnGonggaoOB.activeSelf);
            d.BtnCloseGonggao();
            Assert.False(d.GonggaoOB.activeSelf);

            // The server object outlives Reset. The original version is kept here and restored in
            // finally, so later tests see it even when an assertion in between fails.
            string banben = server.Banben;
            try
            {
                server.Banben = "V0.9";
                // Reset again after changing the version, so the new screen asks for the
                // announcement again and receives "V0.9".
                Host.Reset();
                d = Screen();
                Assert.Equal("V0.9", d.TNewV.text);
                Assert.StartsWith("<color=#957543>需要更新版本。</color>", d.TGonggao.text);
                Assert.False(d.BtnGonggaoOB.activeSelf);
            }
            finally
            {
                server.Banben = banben;
            }
        }

        [Fact]
        public void NewUserRegistersAndTheNewRoleDialogueEndsOnMain()
        {
            Host.Reset();
            Denglu d = Screen();
            OnDuihua dh = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>().OnDuihua;
            // PlayerPrefs hold no passport yet, so BtnZhuce registers straight away. Compare
            // SavedPassportWarnsBeforeRegisteringAgain, where a saved passport shows a warning
            // first.
            d.BtnZhuce();
            // 注册（1001）→ 账号存下 → 登录（1003）→ 没有角色，开始 NewRole 对话
            Assert.True(StandIn.RunUntil(() => dh.gameObject.activeSelf));
            // After registering, the saved credentials are also written into the two input fields.
            Assert.Equal(PlayerPrefs.GetString("Dbdzm1Passport"), d.IPFPassport.text);
            Assert.Equal(PlayerPrefs.GetString("Dbdzm1Password"), d.IPFPassword.text);
            Assert.Equal("小幽", dh.TextNPCName.text);
            dh.BtnEnterNext();
            dh.BtnEnterNext();
            Assert.Equal("阁下是一位？", dh.TextJiaohu.text);
            // On a question step, BtnEnterNext leaves the question where it is. Only
            // BtnJiaohuQueding moves past it.
            dh.BtnEnterNext();
            Assert.Equal("阁下是一位？", dh.TextJiaohu.text);
            // Option 1 is the one checked at the end as IsMan == false.
            Choose(dh, 1);
            dh.BtnJiaohuQueding();

            // 一个字的名字：提示，停在这一步
            Assert.Equal("阁下的名号是？", dh.TextJiaohu.text);
            // A one-character name is refused. The dialogue stays on the same question with the
            // input panel still open, and a toast explains the rule.
            dh.IPFShuru.text = "张";
            dh.BtnJiaohuQueding();
            StandIn.Frame();
            Assert.Equal("需要输入两字以上", Xitong());
            Assert.Equal("阁下的名号是？", dh.TextJiaohu.text);
            Assert.True(dh.JiaohuOB.activeSelf);
            dh.IPFShuru.text = "张三";
            dh.BtnJiaohuQueding();

            Assert.Equal("阁下偏好的武功类别是？", dh.TextJiaohu.text);
            // Option 2 reads as the weapon category, and choosing it is checked at the end as
            // XishuType Bingqi.
            Assert.Equal("兵器", dh.ChooseList[2].GetComponentInChildren<Text>().text);
            Choose(dh, 2);
            dh.BtnJiaohuQueding();

            Assert.Equal("阁下门派的名字是？", dh.TextJiaohu.text);
            // The sect name needs three characters while the role name accepts two, so "青云" is
            // refused here although a two-character name passed above.
            dh.IPFShuru.text = "青云";
            dh.BtnJiaohuQueding();
            StandIn.Frames(100);
            Assert.Equal("需要输入三字以上", Xitong());
            Assert.Equal("阁下门派的名字是？", dh.TextJiaohu.text);
            dh.IPFShuru.text = "青云门";
            dh.BtnJiaohuQueding();
            // After the last answer, two more presses step through the closing lines, and the
            // dialogue then closes.
            dh.BtnEnterNext();
            dh.BtnEnterNext();

            // 对话结束：1005 建角色，再走登录数据链到 Main
            Assert.False(dh.gameObject.activeSelf);
            Assert.True(StandIn.RunUntil(OnMain));
            Assert.Equal("张三", RenFun.PlayerD.Name);
            Assert.False(RenFun.PlayerD.IsMan);
            Assert.Equal(EnumXishuType.Bingqi, RenFun.PlayerD.XishuType);
            Assert.Equal("青云门", LinS.MenpaiName);
        }

        //点选第 CoI 个选项（其余关上）
        private static void Choose(OnDuihua CoD, int CoI)
        {
            // Every toggle is set, so exactly the one at CoI ends up on. An index outside
            // ChooseList turns all of them off.
            for (int i = 0; i < CoD.ChooseList.Count; i++)
            {
                CoD.ChooseList[i].isOn = i == CoI;
            }
        }

        [Fact]
        public void SavedPassportWarnsBeforeRegisteringAgain()
        {
            Host.Reset();
            // The passport is saved before Screen runs, so the new screen loads it into
            // IPFPassport.
            PlayerPrefs.SetString("Dbdzm1Passport", "299999");
            PlayerPrefs.SetString("Dbdzm1Password", "123456");
            Denglu d = Screen();
            Assert.Equal("299999", d.IPFPassport.text);
            d.BtnZhuce();
            // With a saved passport, BtnZhuce shows the warning panel instead of registering.
            Assert.True(d.YouTishiOB.activeSelf);
            Assert.Equal("299999", d.TYouZhanghao.text);
            // Giving up only closes the panel. BtnYouZhuce below registers anyway.
            d.BtnYouFangqi();
            Assert.False(d.YouTishiOB.activeSelf);

            // 仍要注册：新账号覆盖旧的
            d.BtnYouZhuce();
            // The wait ends when a new passport has replaced the old one in the field. The next
            // line checks that it was also saved over the old one.
            Assert.True(StandIn.RunUntil(() => d.IPFPassport.text != "299999"));
            Assert.Equal(d.IPFPassport.text, PlayerPrefs.GetString("Dbdzm1Passport"));
        }

        [Fact]
        public void LoginLoadsTheAccountDataAndTheHomeScene()
        {
            Host.Reset();
            // The account is prepared directly on the server. The Reset after it drops that
            // session, so the UI must log in with the returned credentials.
            ActionResult reg = Host.NewAccount("李四", "紫霞派", "M", 0);
            Host.Reset();
            // The SceneManagerFun is built here and passed to Screen, so its loading panel and
            // grids can be checked after the switch to Main.
            SceneManagerFun smf = Host.BuildSMF();
            Denglu d = Screen(smf);
            d.IPFPassport.text = reg.Get<string>("PassportId");
            d.IPFPassword.text = reg.Get<string>("Password");
            d.BtnDenglu();
            Assert.True(StandIn.RunUntil(OnMain));
            // Only a successful login stores the passport; the wrong-password test checks that
            // nothing is stored.
            Assert.Equal(reg.Get<string>("PassportId"), PlayerPrefs.GetString("Dbdzm1Passport"));
            Assert.Equal("李四", RenFun.PlayerD.Name);
            Assert.Equal("紫霞派", LinS.MenpaiName);
            Assert.False(smf.LoadingOB.activeSelf);
            // 仓库格子放着背包装备，藏经阁拳掌页放着已收录的拳掌武功
            Assert.Equal(smf.WupinGridCount, smf.WupinParentTS.childCount);
            Assert.Equal(LinS.EquipList[0], smf.WupinParentTS.GetChild(0).GetComponent<OnGrid>()._equipd);
            OnCJGrid cj = smf.CJParentTS.GetChild(0).GetComponent<OnCJGrid>();
            Assert.Equal(EnumSkillType.Quanzhang, cj.MeSkillD.Type);
            Assert.Equal(smf.CJGridCount, smf.CJParentTS.childCount);
        }

        [Fact]
        public void WrongPasswordShowsAToastAndStaysOnLogin()
        {
            Host.Reset();
            ActionResult reg = Host.NewAccount("王五", "铁剑门");
            Host.Reset();
            Denglu d = Screen();
            d.IPFPassport.text = reg.Get<string>("PassportId");
            // Appending "0" keeps the passport valid but makes the password wrong.
            d.IPFPassword.text = reg.Get<string>("Password") + "0";
            d.BtnDenglu();
            Assert.True(StandIn.RunUntil(() => Xitong().Length > 0));
            Assert.Equal("账号密码有误", Xitong());
            Assert.False(PlayerPrefs.HasKey("Dbdzm1Passport"));
            Assert.NotEqual("Main", SceneManager.GetActiveScene().name);

            // 客户端版本过旧：服务器答 4，提示更新
            GameServer server = Host.Server;
            string banben = server.Banben;
            try
            {
                server.Banben = "V0.9";
                d.BtnDenglu();
                // The toast still shows the earlier message, so the wait is for a different text
                // rather than any text.
                Assert.True(StandIn.RunUntil(() => Xitong() != "账号密码有误"));
                Assert.Equal("客户端异常，或者需要更新客户端", Xitong());
            }
            finally
            {
                server.Banben = banben;
            }
        }

        [Fact]
        public void MarqueeAndKickPushesReachTheScreen()
        {
            // This client is logged in on Main. Other acts as a second client with its own session
            // against the same server.
            SceneManagerFun smf = Host.LoggedIn();
            Other b = new Other();
            BinaryReader reg = b.Send(1001, "DeviceID", "other", "VZkey", LinS.VZkey);
            // The first int of the registration payload is skipped. The two length-prefixed
            // strings after it are the new passport and password.
            reg.ReadInt32();
            string passport = Other.Str(reg), password = Other.Str(reg);
            // Other logs in and creates a role, so its broadcast carries a sect and a role name.
            b.Send(1003, "IPFZhanghao", passport, "IPFMima", password, "VZkey", LinS.VZkey);
            b.Send(1005, "RoleName", "赵六", "MenpaiName", "铁掌帮", "Sex", "M", "MainXishu", "0");
            // 另一位玩家论剑获胜：跑马灯（1204）推给在线的人
            b.Send(1088, "IsWin", "1");
            Text pm = smf.OnTishiUI.PMShowOne.GetComponent<Text>();
            Assert.True(StandIn.RunUntil(() => pm.text.Length > 0));
            Assert.StartsWith("【铁掌帮】赵六：论剑获胜，段位分升至", pm.text);
            Assert.Equal(Color.cyan, pm.color);

            // 同一账号在别处登录：1007 踢回登录场景
            b.Send(1003, "IPFZhanghao", LinS.Passport, "IPFMima", LinS.Password, "VZkey", LinS.VZkey);
            Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "Denglu"));
            Assert.Equal("账号已在别处登录，请重新登录", Xitong());
        }

        //另一台设备：按线路格式直接发请求，带着自己的会话
        private sealed class Other
        {
            /// <summary>
            /// One HttpClient is shared by every Other instance. Only the session is kept per
            /// instance.
            /// </summary>
            private static readonly HttpClient _http = new HttpClient();
            /// <summary>
            /// Null until a reply carries a Session header. From then on, each request sends it
            /// back.
            /// </summary>
            private string _session;

            public BinaryReader Send(int CoId, params string[] CoKV)
            {
                // Send(1057) yields "ActionId=1057". Each key and value pair is appended escaped,
                // so CoKV must have an even length, or CoKV[i + 1] throws
                // IndexOutOfRangeException.
                string body = "ActionId=" + CoId;
                for (int i = 0; i < CoKV.Length; i += 2)
                {
                    body += "&" + Uri.EscapeDataString(CoKV[i]) + "=" + Uri.EscapeDataString(CoKV[i + 1]);
                }
                // The signature is the MD5 hex of the unsigned body followed by the server key. It
                // is appended last, so the signed text is exactly what comes before "&Sign=".
                body += "&Sign=" + GameServer.Md5Hex(body + Host.Server.Md5Key);
                HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:" + Host.Server.Port + "/");
                req.Content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded");
                if (_session != null) req.Headers.Add("Session", _session);
                HttpResponseMessage res = _http.Send(req);
                if (res.Headers.Contains("Session")) _session = res.Headers.GetValues("Session").First();
                BinaryReader r = new BinaryReader(res.Content.ReadAsStream());
                // The reply starts with an int status, which must be 0, then a length-prefixed
                // string, then an int. The reader is returned positioned just after these, at the
                // action's own data.
                Assert.Equal(0, r.ReadInt32());
                Str(r);
                r.ReadInt32();
                return r;
            }

            public static string Str(BinaryReader CoR)
            {
                // Reads an int32 byte length, then decodes that many UTF-8 bytes. A length of 0
                // gives "".
                return Encoding.UTF8.GetString(CoR.ReadBytes(CoR.ReadInt32()));
            }
        }
    }
}
