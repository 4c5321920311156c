// Stands in for the game server: a plain HTTP server on 127.0.0.1 that answers the client's actions.
//
// ===== The account JSON of 1006 (and 1056) =====
// ResultS = Base64(GZip(UTF-8 JSON)); ZipHelper.JieyaS unpacks, ZDataHelper.ZToObj parses with LitJson.
// All numbers are ints (LitJson must read them as int). 1056 carries the keys that Main.OnMainTongbuCB reads
// (MenpaiEXP, Tongqian, Yinpiao, Yuanbao, Yingxiongling, Yueli, Lingjing, MenpaiShane, Yanjiudian, Tiekuang, Pige,
// Zhuanshi, HaoganS, DWFen, TZCount, JianzhuLevelS, TequanS, ZhujueEXP: see src/EvlaVia/Main.cs for their exact
// shapes; TequanS is the three privilege flags 0/1 joined '|' → LinS.TequanList). 1006 carries the same keys plus:
// - UserId i, MenpaiName s, NewbieI i, HuiheZong i, HuiheZhaomu i (→ LinS.HuiheDic[Zong/Zhaomu]), MeiriHuihe i,
//   QiriQiandaoInt i, QiriQiandaoDay i, DengluDay i, JHLInt i, JQMubiao i (EnumMubiao value), JQWanchengdu i,
//   FBPilaoI i
// - MeiriS: 12 ints joined '|' (EnumMeiriT order) → LinS.MeiriI; MeiriLQS: 3 ints '|' → LinS.MeiriLQ
// - ZhiwuS: 6 entries '|' (EnumZhiwu order Zhangmen..Zhifa): "Player", a disciple ZKey, or "-1" → LinS.ZhiwuList
// - ZhuxianOKS: Zhuxian keys '|' ("" = none); YaobaowuS: EnumNPCMenpai names '|' → LinS.HaveYaobaowuList
// - XingdongS: keys of units that acted this turn '|' ("Player" = the leader) → LinS.HaveXingdongL
// - ChuzhanS: disciple ZKeys '|' in battle line-up order → LinS.ChuzhanDiziList (the RenD objects of DiziList)
// - EquipS: bag equipment "equipZKey^level" '|' → LinS.EquipList (EquipFun.SCEquip(zkey, level))
// - CangjinggeS: "skillZKey^count" '|' (count -1 = collected) → LinS.CangjinggeList
// - YingxiongpS: "npcZKey^count" '|' (count -1 = collected) → LinS.YingxiongpList
// - Zhujue: the leader as a fighter string (below), ZKey "Player" → RenFun.PlayerD (IsPlayer = true)
// - DiziS: the disciples as fighter strings joined with '#' → LinS.DiziList (IsPlayerDizi = true)
// An empty list is "".
//
// ===== Fighter string (leader and disciples in 1006; each fighter of 1054's DWListS
// `userId|sectName|leaderName|fighter0|fighter1...`, read by RenFun.SCLunjianDiFromS) =====
// Fields joined with ',' in this order:
// `zkey,name,sex,pinzhi,xishuType,level,exp,zizhi,tianfu,zhuanshi,skills,setS,weapon,armor,xue`
// - zkey: "Player" for the leader, else the NPC-table key the disciple was made from (unique per account;
//   a second copy of the same NPC gets "#2"-free unique keys such as "WDaotong_2" — RenFun looks the table row
//   up by the part before '_').
// - sex "M"/"F"; pinzhi an EnumPinzhi name; xishuType the int of EnumXishuType; level, exp, zizhi, zhuanshi ints;
//   tianfu a Tianfu key or "None".
// - skills: "skillZKey^exp" joined with ';' ("" = none) → SkillFun.SCSkillDFromS each.
// - setS: 5 indexes into skills joined with ';' (-1 = empty), slot order Neigong;Qinggong;Teji;Wuqi;Kongshou.
// - weapon, armor: "equipZKey^level" or "None".
// - xue: 8 ints joined with ';' (EnumXue order) → RenD.XueDic.
// In 1054's DWListS, fighter0 is the opponent's leader and the rest its battle line-up.
//
// ===== Wire format (both ends are ours: stubs/Net and this server) =====
// Request: POST http://host:port/ with an application/x-www-form-urlencoded body
//   ActionId=NNNN&key=value&...&Sign=md5hex(everything before "&Sign=" + the SetMd5Key key)
//   and, after login, the header "Session: token" (1003 hands the token back in the same header).
// Reply: StatusCode i, Description s, ActionId i, then the body in the order the class reads it
//   (int32 little-endian; float; byte; string = int32 UTF-8 byte count + bytes; a record = int32 byte count +
//   its values). StatusCode 0 = handled; 1 = bad request, 2 = bad signature, 3 = unknown action, 9 = server
//   error (the body is then empty). Game outcomes travel in SFanhui inside the body.
// Pushes: GET http://host:port/push with the Session header → int32 count, then count × (int32 length +
//   a reply package: 1007 kick, 1202 chat message, 1204 marquee).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace GameServerStandIn
{
    /// <summary>
    /// The game server stand-in. In-process use: <c>var s = new GameServer(); s.Start(port); ... s.Stop();</c>
    /// </summary>
    public partial class GameServer
    {
        /// <summary>The key the client passes to NetWriter.SetMd5Key; requests are signed with it.</summary>
        public string Md5Key = "YOUR_MD5_KEY";
        /// <summary>The key of DESAlgorithmNew in the client (ZDataHelper.DataMima).</summary>
        public string DesKey = "Dbdzm1Mi";
        /// <summary>The client version the server expects (1057 BanbenV, and the part of VZkey after '|').</summary>
        public string Banben = "V0.811";
        /// <summary>The announcement of 1057; '|' separates lines.</summary>
        public string Gonggao = "欢迎来到江湖|本服为本地服务器";

        /// <summary>The port it serves on, once started.</summary>
        public int Port { get; private set; }

        private HttpListener _listener;
        private Task _loop;
        private readonly object _suo = new object();
        private readonly List<Account> _accounts = new List<Account>();
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        private readonly Random _random = new Random();

        /// <summary>Serves on http://127.0.0.1:port/ until Stop.</summary>
        public void Start(int port)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            Port = port;
            _loop = Task.Run(Loop);
        }

        /// <summary>Stops serving.</summary>
        public void Stop()
        {
            if (_listener == null)
            {
                return;
            }
            _listener.Stop();
            _listener.Close();
            _loop.Wait(5000);
            _listener = null;
        }

        private async Task Loop()
        {
            HttpListener listener = _listener;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // stopped
                    return;
                }
                try
                {
                    Serve(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("GameServer: " + e.Message);
                    context.Response.Abort();
                }
            }
        }

        private void Serve(HttpListenerContext context)
        {
            string token = context.Request.Headers["Session"];
            byte[] reply;
            string newToken = null;
            lock (_suo)
            {
                if (context.Request.Url.AbsolutePath == "/push")
                {
                    reply = TakePushes(token);
                }
                else
                {
                    string body;
                    using (StreamReader sr = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = sr.ReadToEnd();
                    }
                    reply = Answer(body, token, out newToken);
                }
            }
            if (newToken != null)
            {
                context.Response.Headers["Session"] = newToken;
            }
            context.Response.ContentType = "application/octet-stream";
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }

        private byte[] TakePushes(string token)
        {
            Session session;
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            if (token == null || !_sessions.TryGetValue(token, out session))
            {
                w.Write(0);
                return ms.ToArray();
            }
            w.Write(session.Pushes.Count);
            while (session.Pushes.Count > 0)
            {
                byte[] p = session.Pushes.Dequeue();
                w.Write(p.Length);
                w.Write(p);
            }
            return ms.ToArray();
        }

        /// <summary>Checks the signature, finds the session and hands the request to its action.</summary>
        private byte[] Answer(string body, string token, out string newToken)
        {
            newToken = null;
            int cut = body.LastIndexOf("&Sign=", StringComparison.Ordinal);
            if (cut < 0)
            {
                return new ReplyWriter(1, "no signature", 0).ToArray();
            }
            Dictionary<string, string> req = new Dictionary<string, string>();
            foreach (string pair in body.Substring(0, cut).Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    req[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            }
            int actionId;
            if (!req.ContainsKey("ActionId") || !int.TryParse(req["ActionId"], out actionId))
            {
                return new ReplyWriter(1, "no ActionId", 0).ToArray();
            }
            if (!string.Equals(Md5Hex(body.Substring(0, cut) + Md5Key), body.Substring(cut + 6), StringComparison.OrdinalIgnoreCase))
            {
                return new ReplyWriter(2, "bad signature", actionId).ToArray();
            }
            if (actionId != 1042 && !Layouts.ContainsKey(actionId))
            {
                return new ReplyWriter(3, "unknown action " + actionId, actionId).ToArray();
            }
            Session session = null;
            if (token != null)
            {
                _sessions.TryGetValue(token, out session);
            }
            Request r = new Request { ActionId = actionId, Values = req, Session = session };
            try
            {
                if (actionId == 1042)
                {
                    return Paihang(r);
                }
                bool open = actionId == 1001 || actionId == 1003 || actionId == 1057;
                object[] values = !open && (session == null || session.Kicked) ? Fail(4) : Handle(r);
                newToken = r.NewToken;
                return Pack(actionId, values);
            }
            catch (BadRequest e)
            {
                return new ReplyWriter(1, e.Message, actionId).ToArray();
            }
            catch (Exception e)
            {
                return new ReplyWriter(9, e.GetType().Name + ": " + e.Message, actionId).ToArray();
            }
        }

        /// <summary>Writes the values in the action's layout ('i' int, 's' string, 'b' byte).</summary>
        private byte[] Pack(int actionId, object[] values)
        {
            string layout = Layouts[actionId];
            ReplyWriter w = new ReplyWriter(0, "", actionId);
            bool fail = values.Length == 1 && layout.Length > 1;
            for (int i = 0; i < layout.Length; i++)
            {
                object v = fail && i > 0 ? null : values[i];
                switch (layout[i])
                {
                    case 'i': w.Int(Convert.ToInt32(v)); break;
                    case 's': w.Str(v == null ? "" : (string)v); break;
                    case 'b': w.Byte(Convert.ToByte(v)); break;
                }
            }
            if (!fail && values.Length != layout.Length)
            {
                throw new InvalidOperationException("action " + actionId + " answers " + values.Length + " values, layout " + layout);
            }
            return w.ToArray();
        }

        /// <summary>The record of an account by its UserId (null if none), for the host to read or shape a case.</summary>
        public Account FindAccount(int userId)
        {
            lock (_suo)
            {
                return _accounts.FirstOrDefault(x => x.UserId == userId);
            }
        }

        /// <summary>Puts a package on the push queue of an account's live session.</summary>
        private static void Push(Account account, byte[] package)
        {
            if (account.Session != null && !account.Session.Kicked)
            {
                account.Session.Pushes.Enqueue(package);
            }
        }

        /// <summary>Lower-case hex MD5 of UTF-8 text (request signatures, HashV).</summary>
        public static string Md5Hex(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        /// <summary>Reverses the client's DESAlgorithmNew.EncodePwd (DES-CBC, key = IV = the first 8 bytes of the key, Base64); null if it does not decode.</summary>
        public string DecodePwd(string base64)
        {
            try
            {
                byte[] key = Encoding.UTF8.GetBytes(DesKey).Take(8).ToArray();
                using (DES des = DES.Create())
                {
                    des.Key = key;
                    des.IV = key;
                    byte[] plain = des.DecryptCbc(Convert.FromBase64String(base64), key);
                    return Encoding.UTF8.GetString(plain);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>A request: its action id, its values by key and its session (null before login).</summary>
        private class Request
        {
            public int ActionId;
            public Dictionary<string, string> Values;
            public Session Session;
            public string NewToken;

            public Account Account
            {
                get { return Session.Account; }
            }

            /// <summary>A string value ("" when absent).</summary>
            public string S(string key)
            {
                string v;
                return Values.TryGetValue(key, out v) ? v : "";
            }

            /// <summary>An int value; a missing or malformed one is a bad request.</summary>
            public int I(string key)
            {
                int v;
                if (!Values.ContainsKey(key) || !int.TryParse(Values[key], out v))
                {
                    throw new BadRequest("bad int " + key);
                }
                return v;
            }
        }

        private class BadRequest : Exception
        {
            public BadRequest(string message) : base(message) { }
        }
    }
}
