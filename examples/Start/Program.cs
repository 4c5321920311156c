// The start: the host's part for the first screen. It starts the server stand-in on loopback, builds the
// login scene's objects, and taps what a new user taps until the home screen's scene is loaded.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EvlaVia;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The slot templates of the warehouse and the library: built blank and inactive, as prefabs.</summary>
    public class Moban : MonoBehaviour
    {
        public OnGrid WupinGridOne;
        public OnCJGrid CJGridOne;
    }

    /// <summary>
    /// Main picks a port and starts GameServer, then Run drives the login scene. Frames steps the
    /// engine between checks and shares _smf, _scene and _tishi with Run.
    /// </summary>
    public static class Program
    {
        static SceneManagerFun _smf;
        /// <summary>
        /// _scene and _tishi hold the last printed scene name and prompt, so Frames prints each
        /// only when it changes.
        /// </summary>
        static string _scene = string.Empty;
        static string _tishi = string.Empty;

        public static int Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            // Binding port 0 lets the system pick a free loopback port. The listener is stopped at
            // once so GameServer can bind that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            GameServer server = new GameServer();
            server.Start(port);
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + port);
            Console.WriteLine("服务器（替身）：127.0.0.1:" + port);
            try
            {
                // Exit code is 0 when Run succeeds and 1 otherwise. The finally block stops the
                // server even if Run throws.
                return Run() ? 0 : 1;
            }
            finally
            {
                server.Stop();
            }
        }

        static bool Run()
        {
            // 登录场景：常驻的 SceneManagerFun（带其面板）与 Denglu
            _smf = StandIn.CreateSceneObject<SceneManagerFun>("SceneManagerFun");
            Moban m = StandIn.CreateSceneObject<Moban>();
            // The templates are moved under the SceneManagerFun object with local transforms kept,
            // and their GameObjects are handed to it.
            m.WupinGridOne.transform.SetParent(_smf.transform, false);
            m.CJGridOne.transform.SetParent(_smf.transform, false);
            _smf.WupinGridOne = m.WupinGridOne.gameObject;
            _smf.CJGridOne = m.CJGridOne.gameObject;
            OnDuihua dh = _smf.OnDuihua;
            // Five choice toggles are built by hand, each with a child Text, because the dialogue
            // loop reads labels through GetComponentInChildren<Text>. GetChild(0) is the Text
            // object just created.
            for (int i = 0; i < 5; i++)
            {
                GameObject tg = new GameObject("Choose" + i);
                tg.transform.SetParent(dh.ChooseOB.transform, false);
                new GameObject("Text").transform.SetParent(tg.transform, false);
                tg.transform.GetChild(0).gameObject.AddComponent<Text>();
                dh.ChooseList.Add(tg.AddComponent<Toggle>());
            }
            Denglu d = StandIn.CreateSceneObject<Denglu>();
            Console.WriteLine("场景：Denglu");

            // Waits up to 600 frames for the version text to appear.
            if (!Frames(() => d.TNewV.text.Length > 0)) return Fail("没有公告");
            Console.WriteLine("公告（版本 " + d.TNewV.text + "）：\n" + d.TGonggao.text);
            d.BtnCloseGonggao();

            d.BtnZhuce();
            if (!Frames(() => dh.gameObject.activeSelf)) return Fail("注册后没有进入新角色对话");
            Console.WriteLine("账号：" + d.IPFPassport.text + "  密码：" + d.IPFPassword.text);

            // 新角色对话：性别、名号、武系、门派名
            while (dh.gameObject.activeSelf)
            {
                // With JiaohuOB hidden, the line is plain dialogue, so it is printed and advanced
                // without choosing.
                if (!dh.JiaohuOB.activeSelf)
                {
                    Console.WriteLine(dh.TextNPCName.text + "：" + dh.TextNPCHua.text);
                    dh.BtnEnterNext();
                    continue;
                }
                Console.WriteLine(dh.TextNPCName.text + "：" + dh.TextNPCHua.text + "  " + dh.TextJiaohu.text);
                if (dh.ChooseOB.activeSelf)
                {
                    // Only active toggles are counted, and the loop below assumes they are the
                    // first n in ChooseList.
                    int n = 0;
                    foreach (Toggle t in dh.ChooseList)
                    {
                        if (t.gameObject.activeSelf) n++;
                    }
                    // 女侠客；御剑
                    int pick = 1;
                    for (int i = 0; i < n; i++)
                    {
                        // Exactly one toggle, index 1, is switched on and the rest off. With n = 3
                        // the output is [ ], [x], [ ]; with n of 1 or 0, none is on.
                        dh.ChooseList[i].isOn = i == pick;
                        Console.WriteLine("  " + (i == pick ? "[x] " : "[ ] ") + dh.ChooseList[i].GetComponentInChildren<Text>().text);
                    }
                }
                else
                {
                    // Input steps submit whatever text is already in IPFShuru.
                    Console.WriteLine("  输入：" + dh.IPFShuru.text);
                }
                dh.BtnJiaohuQueding();
            }

            // The dialogue closing is not enough; success needs the active scene to become Main.
            if (!Frames(() => SceneManager.GetActiveScene().name == "Main")) return Fail("没有进入主界面");
            RenD p = RenFun.PlayerD;
            Console.WriteLine("掌门：" + p.Name + "（" + (p.IsMan ? "男" : "女") + "，" + p.XishuType + "）  等级 " + p.Level);
            Console.WriteLine("门派：" + LinS.MenpaiName + "  声望等级 " + LinS.MenpaiLevel + "  铜钱 " + LinS.Tongqian + "  银票 " + LinS.Yinpiao
                + "  元宝 " + LinS.Yuanbao + "  英雄令 " + LinS.Yingxiongling + "  灵晶 " + LinS.Lingjing
                + "  弟子 " + LinS.DiziList.Count + "  仓库装备 " + LinS.EquipList.Count);
            return true;
        }

        //跑帧直到 CoDone，打印新的提示与场景
        static bool Frames(Func<bool> CoDone, int CoMax = 600)
        {
            // The condition is checked before each frame, so an already-true condition returns
            // without stepping. After CoMax frames, one last check decides.
            for (int i = 0; i < CoMax; i++)
            {
                if (CoDone()) return true;
                StandIn.Frame();
                Thread.Sleep(1);
                Text[] ts = { _smf.OnTishiUI.SystemText, _smf.OnTishiUI.ShowText };
                foreach (Text t in ts)
                {
                    // Both prompt texts share one _tishi, so a prompt is printed only while
                    // visible and different from the last printed one.
                    if (t.gameObject.activeInHierarchy && t.text != _tishi)
                    {
                        _tishi = t.text;
                        Console.WriteLine("提示：" + t.text);
                    }
                }
                if (SceneManager.GetActiveScene().name != _scene)
                {
                    _scene = SceneManager.GetActiveScene().name;
                    Console.WriteLine("场景：" + _scene);
                }
            }
            return CoDone();
        }

        /// <summary>
        /// Returns false so callers can write return Fail(...).
        /// </summary>
        static bool Fail(string CoS)
        {
            Console.WriteLine("失败：" + CoS);
            return false;
        }
    }
}
