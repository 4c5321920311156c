// Tests of the Net layer and the request classes against the server stand-in, in-process.
using System;
using System.Linq;
using EvlaVia;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NetTests
    {
        /// <summary>
        /// Sends 1003 with the same field names the login screen uses, so these tests exercise the
        /// server exactly as the UI does.
        /// </summary>
        private static ActionResult Login(string passport, string password)
        {
            return Host.Call(1003, Host.Param("IPFZhanghao", passport, "IPFMima", password, "VZkey", LinS.VZkey));
        }

        [Fact]
        public void AnnouncementReachesTheCallback()
        {
            var server = Host.Reset();
            // 1057 takes no parameters. Its reply carries the status, the client version and the
            // raw announcement with its '|' separators.
            ActionResult r = Host.Call(1057);
            Assert.Equal(1, r.Get<int>("SFanhui"));
            Assert.Equal(LinS.VBanben, r.Get<string>("BanbenV"));
            Assert.Equal(server.Gonggao, r.Get<string>("Gonggao"));
        }

        [Fact]
        public void RegisterThenLoginAsksForARoleUntil1005MadeOne()
        {
            Host.Reset();
            ActionResult reg = Host.Call(1001, Host.Param("DeviceID", "dev1", "VZkey", LinS.VZkey));
            Assert.Equal(1, reg.Get<int>("SFanhui"));
            string passport = reg.Get<string>("PassportId"), password = reg.Get<string>("Password");
            // GuideID 1005 means the account has no role yet. After 1005 creates one, the same
            // login answers 1006.
            Assert.Equal(1005, Login(passport, password).Get<int>("GuideID"));

            Host.Call(1005, Host.Param("RoleName", "张三", "MenpaiName", "青云门", "Sex", "F", "MainXishu", 2));
            ActionResult again = Login(passport, password);
            Assert.Equal(1, again.Get<int>("SFanhui"));
            Assert.Equal(1006, again.Get<int>("GuideID"));

            // 1006 的账号数据：压缩的 JSON
            ActionResult all = Host.Call(1006);
            // ResultS is compressed. It is unpacked with ZipHelper.JieyaS, then parsed into JSON
            // with ZDataHelper.ZToObj.
            JsonData jd = ZDataHelper.ZToObj(ZipHelper.JieyaS(all.Get<string>("ResultS")));
            Assert.Equal("青云门", jd["MenpaiName"].ToString());
            // Zhujue is a comma-joined record that begins with the key, the role name and the sex
            // sent to 1005.
            Assert.StartsWith("Player,张三,F,", jd["Zhujue"].ToString());
        }

        [Fact]
        public void WrongPasswordAnswers5()
        {
            Host.Reset();
            ActionResult reg = Host.Call(1001, Host.Param("DeviceID", "dev2", "VZkey", LinS.VZkey));
            // Prefixing "x" keeps the passport valid but makes the password wrong, and SFanhui 5
            // is the wrong-password answer.
            Assert.Equal(5, Login(reg.Get<string>("PassportId"), "x" + reg.Get<string>("Password")).Get<int>("SFanhui"));
        }

        [Fact]
        public void PaihangRecordsFillPHExpList()
        {
            Host.Reset();
            ActionResult reg = Host.NewAccount("李四", "紫霞派");
            // 排行只列前 50 名：让这个门派排在最前
            Host.Server.FindAccount(int.Parse(reg.Get<string>("PassportId")) - 200000).MenpaiEXP = 10000000;
            // Call returns non-null for a successful reply. The next test shows an unknown PHType
            // yields null.
            Assert.NotNull(Host.Call(1042, Host.Param("PHType", "EXP")));
            Assert.Contains(LinS.PHExpList, p => p.MenpaiName == "紫霞派" && p.ZhujueName == "李四");
        }

        [Fact]
        public void PaihangOfAnUnknownTypeIsNotSuccess()
        {
            Host.Reset();
            Assert.Null(Host.Call(1042, Host.Param("PHType", "Nope")));
        }

        [Fact]
        public void TransportFailureReachesTheCallbackAsNull()
        {
            Host.Reset();
            // GAME_SERVER is pointed at a port returned by Host.FreePort, and SetUrl is called
            // again before the request is sent.
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + Host.FreePort());
            NetWriter.SetUrl(LinS.IPDizhi);
            bool called = false;
            // got starts non-null, so the final Assert.Null proves that the callback itself
            // delivered null.
            ActionResult got = new ActionResult();
            Net.Instance.Send(1057, r =>
            {
                got = r;
                called = true;
            });
            Assert.True(StandIn.RunUntil(() => called));
            Assert.Null(got);
        }
    }
}
