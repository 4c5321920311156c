// Shared test host helpers: the server stand-in in-process on a free loopback port, GAME_SERVER pointing at it,
// a fresh engine stand-in and LinS, and a short way to call an action through Net.
using System;
using System.Net;
using System.Net.Sockets;
using EvlaVia;
using GameServerStandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Test host helpers shared by all tests.</summary>
    public static class Host
    {
        private static GameServer _server;
        private static string _address;

        /// <summary>The server stand-in, started once for the test run.</summary>
        public static GameServer Server
        {
            get
            {
                if (_server == null)
                {
                    int port = FreePort();
                    GameServer server = new GameServer();
                    server.Start(port);
                    _address = "127.0.0.1:" + port;
                    _server = server;
                }
                return _server;
            }
        }

        /// <summary>
        /// A fresh world: the server running, GAME_SERVER set to it, StandIn.Reset(), LinS's static
        /// initializer re-run, and NetWriter keyed and pointed as Denglu does it.
        /// </summary>
        public static GameServer Reset()
        {
            GameServer server = Server;
            Environment.SetEnvironmentVariable("GAME_SERVER", _address);
            StandIn.Reset();
            typeof(LinS).TypeInitializer.Invoke(null, null);
            NetWriter.SetMd5Key("YOUR_MD5_KEY");
            NetWriter.SetUrl(LinS.IPDizhi);
            return server;
        }

        /// <summary>A loopback port that nothing listens on right now.</summary>
        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Sends an action through Net, runs frames until its callback, and returns what the callback got.</summary>
        public static ActionResult Call(int actionId, ActionParam param = null)
        {
            bool done = false;
            ActionResult result = null;
            Net.Instance.Send(actionId, r =>
            {
                result = r;
                done = true;
            }, param, true);
            Assert.True(StandIn.RunUntil(() => done), "no callback for " + actionId);
            return result;
        }

        /// <summary>An ActionParam from key/value pairs.</summary>
        public static ActionParam Param(params object[] keysAndValues)
        {
            ActionParam p = new ActionParam();
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                p[(string)keysAndValues[i]] = keysAndValues[i + 1];
            }
            return p;
        }

        /// <summary>Registers an account (1001) and logs in (1003); returns the register reply (PassportId, Password).</summary>
        public static ActionResult RegisterAndLogin()
        {
            ActionResult reg = Call(1001, Param("DeviceID", SystemInfo.deviceUniqueIdentifier, "VZkey", LinS.VZkey));
            Call(1003, Param("IPFZhanghao", reg.Get<string>("PassportId"), "IPFMima", reg.Get<string>("Password"), "VZkey", LinS.VZkey));
            LinS.Passport = reg.Get<string>("PassportId");
            LinS.Password = reg.Get<string>("Password");
            return reg;
        }

        /// <summary>Registers, logs in and makes a role (1005) with the given names; returns the register reply.</summary>
        public static ActionResult NewAccount(string roleName, string menpaiName, string sex = "M", int mainXishu = 1)
        {
            ActionResult reg = RegisterAndLogin();
            Call(1005, Param("RoleName", roleName, "MenpaiName", menpaiName, "Sex", sex, "MainXishu", mainXishu));
            return reg;
        }
    }
}
