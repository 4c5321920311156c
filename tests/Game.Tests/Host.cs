// Shared test host helpers: the server stand-in in-process on a free loopback port, GAME_SERVER pointing at it,
// a fresh engine stand-in and LinS, and a short way to call an action through Net.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using EvlaVia;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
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
            LinSInit();
            RenFun.PlayerD = null;
            NetWriter.SetMd5Key("YOUR_MD5_KEY");
            NetWriter.SetUrl(LinS.IPDizhi);
            return server;
        }

        //重跑 LinS 的静态初始化：反射 Invoke 静态构造只保证它跑过一次，这里直接调用其代码；取默认值的字段先清空
        private static void LinSInit()
        {
            foreach (System.Reflection.FieldInfo f in typeof(LinS).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
            System.Reflection.Emit.DynamicMethod dm = new System.Reflection.Emit.DynamicMethod("LinSInit", typeof(void), Type.EmptyTypes, typeof(LinS).Module, true);
            System.Reflection.Emit.ILGenerator il = dm.GetILGenerator();
            il.Emit(System.Reflection.Emit.OpCodes.Ldc_I8, (long)typeof(LinS).TypeInitializer.MethodHandle.GetFunctionPointer());
            il.Emit(System.Reflection.Emit.OpCodes.Conv_I);
            il.EmitCalli(System.Reflection.Emit.OpCodes.Calli, System.Reflection.CallingConventions.Standard, typeof(void), Type.EmptyTypes, null);
            il.Emit(System.Reflection.Emit.OpCodes.Ret);
            dm.Invoke(null, null);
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
    

        /// <summary>The SceneManagerFun object with what its panels dereference beyond the blank-scene call: slot and row templates carrying their scripts, list rows, the marquee text and the result sheet.</summary>
        public static SceneManagerFun BuildSMF()
        {
            SceneManagerFun smf = StandIn.CreateSceneObject<SceneManagerFun>("SceneManagerFun");
            Transform t = smf.transform;
            // 模板如预制体：空白且未激活，挂在常驻的 SMF 下
            HostMoban m = StandIn.CreateSceneObject<HostMoban>();
            foreach (System.Reflection.FieldInfo f in typeof(HostMoban).GetFields())
            {
                ((Component)f.GetValue(m)).transform.SetParent(t, false);
            }
            UnityEngine.Object.Destroy(m.gameObject);
            smf.OnTishiUI.PMShowOne.AddComponent<Text>();
            smf.WupinGridOne = m.WupinGridOne.gameObject;
            smf.CJGridOne = m.CJGridOne.gameObject;
            while (smf.OnDuihua.ChooseList.Count < 5)
            {
                smf.OnDuihua.ChooseList.Add(Row(smf.OnDuihua.ChooseOB.transform).AddComponent<Toggle>());
            }
            smf.OnChooseDZZJ.TempDiziListOne = m.TempDiziListOne.gameObject;
            OnShowSkill sk = smf.OnShowSkill;
            sk.CJSWGFujiaList = Texts(sk.transform, 8);
            sk.CJSWGFujiaNumList = Texts(sk.transform, 8);
            sk.CJSJuezhaoOBList = new List<GameObject> { Row(sk.transform), Row(sk.transform) };
            smf.OnShowItem.ZBFujiaList = Texts(smf.OnShowItem.transform, 8);
            smf.OnShowItem.ZBFujiaNumList = Texts(smf.OnShowItem.transform, 8);
            OnShowDizi sd = smf.OnShowDizi;
            sd.TempAllSkillOne = m.TempAllSkillOne.gameObject;
            sd.TempWugongOne = m.TempWugongOne.gameObject;
            sd.TempSetEquipOne = m.TempSetEquipOne.gameObject;
            sd.XuePositionList = Texts(sd.transform, Enum.GetValues(typeof(EnumXue)).Length).ConvertAll(x => x.transform);
            smf.NewbieZYOB.TempZhiyinXXOne = Row(t);
            smf.NewbieZYOB.NXXZhiyinOne = Row(t);
            smf.NewbieZYOB.TempZhiyinXXOne.SetActive(false);
            smf.NewbieZYOB.NXXZhiyinOne.SetActive(false);
            // 弟子总面板带 OnAllDizi（首次打开时登记），出战四格的父物体带 OnChuzhanUpOne
            UnityEngine.Object.Destroy(smf.MainDiziOB);
            OnAllDizi ad = m.MainDiziOB;
            smf.MainDiziOB = ad.gameObject;
            ad.TempAllDiziOne = m.TempAllDiziOne.gameObject;
            ad.TempCZDiziListOne = m.TempCZDiziListOne.gameObject;
            ad.UPCZDiziOBList = new List<GameObject>();
            for (int i = 0; i < 4; i++)
            {
                OnChuzhanUpOne up = i == 0 ? m.CZUp : UnityEngine.Object.Instantiate(m.CZUp);
                up.transform.SetParent(ad.ShowChuzhanOB.transform, false);
                up.gameObject.SetActive(true);
                ad.UPCZDiziOBList.Add(up.RenOB);
            }
            // 结算界面常开（Awake 时登记到 SMF），其面板 JiesuanOB 先收起；数字行的 TInt 上带 IntAddFTX
            OnJiesuan js = m.OnJiesuan;
            js.gameObject.SetActive(true);
            js.JiesuanOB.SetActive(false);
            js.TempJiesuanWupinOne = m.TempJiesuanWupinOne.gameObject;
            m.JiesuanOne.TInt.gameObject.AddComponent<IntAddFTX>();
            js.JiesuanOneList = new List<GameObject>();
            for (int i = 0; i < 8; i++)
            {
                GameObject row = i == 0 ? m.JiesuanOne.gameObject : UnityEngine.Object.Instantiate(m.JiesuanOne.gameObject);
                row.transform.SetParent(js.JiesuanOB.transform, false);
                js.JiesuanOneList.Add(row);
            }
            return smf;
        }

        /// <summary>Reset, a new account with a role on the server, BuildSMF, then the login chain run as a user does (Denglu screen, passport/password, BtnDenglu) until the Main scene is loaded; returns the SMF.</summary>
        public static SceneManagerFun LoggedIn(string role = "张三", string sect = "青云门", string sex = "M", int xishu = 1)
        {
            Reset();
            ActionResult reg = NewAccount(role, sect, sex, xishu);
            // 新的 Net（无会话）与空的 PlayerPrefs，如同另一台设备
            Reset();
            SceneManagerFun smf = BuildSMF();
            Denglu d = StandIn.CreateSceneObject<Denglu>();
            d.IPFPassport.text = reg.Get<string>("PassportId");
            d.IPFPassword.text = reg.Get<string>("Password");
            d.BtnDenglu();
            Assert.True(StandIn.RunUntil(() => LinS.IsDengluDataOK && SceneManager.GetActiveScene().name == "Main"), "login chain did not reach Main");
            return smf;
        }

        //行物体：文字在名为 Text 的子物体上（GetComponentInChildren<Text> 找到它）
        private static GameObject Row(Transform CoParent)
        {
            GameObject go = new GameObject("Row");
            go.transform.SetParent(CoParent, false);
            GameObject label = new GameObject("Text");
            label.transform.SetParent(go.transform, false);
            label.AddComponent<Text>();
            return go;
        }

        private static List<Text> Texts(Transform CoParent, int CoCount)
        {
            List<Text> l = new List<Text>();
            for (int i = 0; i < CoCount; i++)
            {
                GameObject go = new GameObject("T" + i);
                go.transform.SetParent(CoParent, false);
                l.Add(go.AddComponent<Text>());
            }
            return l;
        }

        /// <summary>Changes an account's record on the server, then loads it again as login does (1006).</summary>
        public static void Reload(Account CoAcc, Action<Account> CoChange)
        {
            CoChange(CoAcc);
            LinS.IsDengluDataOK = false;
            RenFun.GO.GetAllData();
            Assert.True(StandIn.RunUntil(() => LinS.IsDengluDataOK));
        }

        /// <summary>The toasts queued or showing on OnTishiUI (system and normal lines).</summary>
        public static List<string> Toasts(SceneManagerFun CoSMF)
        {
            List<string> l = new List<string>();
            foreach (string f in new[] { "_SystemCache", "_TishiCache" })
            {
                foreach (object t in (System.Collections.IEnumerable)typeof(OnTishiUI).GetField(f, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(CoSMF.OnTishiUI))
                {
                    l.Add((string)t.GetType().GetProperty("Text").GetValue(t));
                }
            }
            return l;
        }
    }

    /// <summary>The templates BuildSMF hands to the panels: the blank-scene call builds each one blank and inactive, as a prefab.</summary>
    public class HostMoban : MonoBehaviour
    {
        public OnGrid WupinGridOne;
        public OnCJGrid CJGridOne;
        public OnTempChooseZJOne TempDiziListOne;
        public OnTempAllSkillOne TempAllSkillOne;
        public OnTempSetSkillOne TempWugongOne;
        public OnTempSetEquipOne TempSetEquipOne;
        public OnAllDizi MainDiziOB;
        public OnTempAllDiziOne TempAllDiziOne;
        public OnTempCZDiziListOne TempCZDiziListOne;
        public OnChuzhanUpOne CZUp;
        public OnJiesuan OnJiesuan;
        public OnTempJisuanOne JiesuanOne;
        public TempJiesuanWupinOne TempJiesuanWupinOne;
        }
}
