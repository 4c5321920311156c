// Stands in for the game server's account store: one in-memory record per account (see GameServer.cs
// for the JSON and fighter-string formats it hands out).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace GameServerStandIn
{
    /// <summary>A "key^number" list entry: skill^exp, equipment^level, skill^count or npc^count.</summary>
    public class Item
    {
        public string Key;
        public int N;

        public Item(string key, int n)
        {
            Key = key;
            N = n;
        }

        public override string ToString()
        {
            return Key + "^" + N;
        }
    }

    /// <summary>The leader or a disciple.</summary>
    public class Fighter
    {
        public string ZKey, Name, Sex, Pinzhi;
        public int Xishu, Exp = 50, Zizhi, Zhuanshi;
        public string Tianfu = "None", Weapon = "None", Armor = "None";
        public List<Item> Skills = new List<Item>();
        /// <summary>Indexes into Skills by slot: Neigong, Qinggong, Teji, Wuqi, Kongshou (-1 = empty).</summary>
        public int[] Set = { -1, -1, -1, -1, -1 };
        public int[] Xue = new int[8];

        /// <summary>Level from EXP as the client computes it: floor(sqrt(EXP/50)), at least 1.</summary>
        public int Level
        {
            get { return Math.Max(1, (int)Math.Sqrt(Exp / 50.0)); }
        }

        /// <summary>The fighter string (format at the top of GameServer.cs).</summary>
        public string ToFighterString()
        {
            return string.Join(",", ZKey, Name, Sex, Pinzhi, Xishu, Level, Exp, Zizhi, Tianfu, Zhuanshi,
                string.Join(";", Skills), string.Join(";", Set), Weapon, Armor, string.Join(";", Xue));
        }
    }

    /// <summary>One account: passport, password, role, sect totals and lists.</summary>
    public class Account
    {
        public int UserId;
        public string Passport, Password, DeviceId;
        public DateTime Created = DateTime.Today, LastDay = DateTime.Today;

        public string MenpaiName = "";
        public Fighter Leader;
        public List<Fighter> Dizi = new List<Fighter>();

        public int MenpaiEXP, Tongqian = 1000, Yinpiao = 100, Yuanbao = 10, Yingxiongling, Yueli, Lingjing = 500,
            MenpaiShane, Yanjiudian = 100, Tiekuang = 100, Pige = 100, Zhuanshi, DWFen = 1000, TZCount;
        public int[] Haogan = Enumerable.Repeat(10, GameData.Menpai.Length).ToArray();
        public int[] Jianzhu = Enumerable.Repeat(1, 13).ToArray();
        public List<int> Tequan = new List<int> { 0, 0, 0 };
        // HuiheZhaomu 初始为 -1：新门派第一回合即可普通招募
        public int NewbieI = 1, HuiheZong = 1, HuiheZhaomu = -1, MeiriHuihe, QiriInt, QiriDay, JHLInt = 1,
            JQMubiao, JQWanchengdu, FBPilaoI, PilaoHuihe;
        public int[] Meiri = new int[12];
        public int[] MeiriLQ = new int[3];
        public string[] Zhiwu = { "Player", "-1", "-1", "-1", "-1", "-1" };
        public List<string> ZhuxianOK = new List<string>(), Yaobaowu = new List<string>(),
            Xingdong = new List<string>(), Chuzhan = new List<string>();
        public List<Item> Equips = new List<Item>(), Cangjingge = new List<Item>(), Yingxiongp = new List<Item>();

        public bool InChat;
        public Session Session;

        public bool HasRole
        {
            get { return Leader != null; }
        }

        /// <summary>Days since the account was made, counting from 1.</summary>
        public int DengluDay
        {
            get { return (DateTime.Today - Created).Days + 1; }
        }

        /// <summary>Energy for the Jianghu on entering a place: 100, once a turn (next turn sets it to 0).</summary>
        public int Pilao()
        {
            if (PilaoHuihe != HuiheZong)
            {
                FBPilaoI = 100;
                PilaoHuihe = HuiheZong;
            }
            return FBPilaoI;
        }

        /// <summary>The leader ("Player") or a disciple by key; null if there is none.</summary>
        public Fighter Find(string zkey)
        {
            if (zkey == "Player")
            {
                return Leader;
            }
            return Dizi.FirstOrDefault(d => d.ZKey == zkey);
        }

        /// <summary>Daily counters (turns, ranked fights, activity) restart on the first login of a new day.</summary>
        public void CheckNewDay()
        {
            if (DateTime.Today != LastDay)
            {
                LastDay = DateTime.Today;
                MeiriHuihe = 0;
                TZCount = 0;
                Meiri = new int[12];
                MeiriLQ = new int[3];
            }
        }

        /// <summary>The account JSON of 1056 (full = false) or 1006 (full = true).</summary>
        public string ToJson(bool full)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    w.WriteStartObject();
                    w.WriteNumber("MenpaiEXP", MenpaiEXP);
                    w.WriteNumber("Tongqian", Tongqian);
                    w.WriteNumber("Yinpiao", Yinpiao);
                    w.WriteNumber("Yuanbao", Yuanbao);
                    w.WriteNumber("Yingxiongling", Yingxiongling);
                    w.WriteNumber("Yueli", Yueli);
                    w.WriteNumber("Lingjing", Lingjing);
                    w.WriteNumber("MenpaiShane", MenpaiShane);
                    w.WriteNumber("Yanjiudian", Yanjiudian);
                    w.WriteNumber("Tiekuang", Tiekuang);
                    w.WriteNumber("Pige", Pige);
                    w.WriteNumber("Zhuanshi", Zhuanshi);
                    w.WriteString("HaoganS", string.Join("|", Haogan));
                    w.WriteNumber("DWFen", DWFen);
                    w.WriteNumber("TZCount", TZCount);
                    w.WriteString("JianzhuLevelS", string.Join("|", Jianzhu));
                    w.WriteString("TequanS", string.Join("|", Tequan));
                    w.WriteNumber("ZhujueEXP", Leader.Exp);
                    if (full)
                    {
                        w.WriteNumber("UserId", UserId);
                        w.WriteString("MenpaiName", MenpaiName);
                        w.WriteNumber("NewbieI", NewbieI);
                        w.WriteNumber("HuiheZong", HuiheZong);
                        w.WriteNumber("HuiheZhaomu", HuiheZhaomu);
                        w.WriteNumber("MeiriHuihe", MeiriHuihe);
                        w.WriteNumber("QiriQiandaoInt", QiriInt);
                        w.WriteNumber("QiriQiandaoDay", QiriDay);
                        w.WriteNumber("DengluDay", DengluDay);
                        w.WriteNumber("JHLInt", JHLInt);
                        w.WriteNumber("JQMubiao", JQMubiao);
                        w.WriteNumber("JQWanchengdu", JQWanchengdu);
                        w.WriteNumber("FBPilaoI", FBPilaoI);
                        w.WriteString("MeiriS", string.Join("|", Meiri));
                        w.WriteString("MeiriLQS", string.Join("|", MeiriLQ));
                        w.WriteString("ZhiwuS", string.Join("|", Zhiwu));
                        w.WriteString("ZhuxianOKS", string.Join("|", ZhuxianOK));
                        w.WriteString("YaobaowuS", string.Join("|", Yaobaowu));
                        w.WriteString("XingdongS", string.Join("|", Xingdong));
                        w.WriteString("ChuzhanS", string.Join("|", Chuzhan));
                        w.WriteString("EquipS", string.Join("|", Equips));
                        w.WriteString("CangjinggeS", string.Join("|", Cangjingge));
                        w.WriteString("YingxiongpS", string.Join("|", Yingxiongp));
                        w.WriteString("Zhujue", Leader.ToFighterString());
                        w.WriteString("DiziS", string.Join("#", Dizi.Select(d => d.ToFighterString())));
                    }
                    w.WriteEndObject();
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>ResultS: Base64 of the GZip of the UTF-8 JSON.</summary>
        public static string Pack(string json)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(json);
                    gz.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }

    /// <summary>One login: a token the client sends back in the Session header, and its push queue.</summary>
    public class Session
    {
        public string Token;
        public Account Account;
        public string VZkey;
        /// <summary>Set when the same account logged in again; the session then answers SFanhui 4.</summary>
        public bool Kicked;
        public Queue<byte[]> Pushes = new Queue<byte[]>();
    }

    /// <summary>The keys the server hands out (HELPERS key conventions) and the small NPC pool it recruits from.</summary>
    public static class GameData
    {
        /// <summary>EnumNPCMenpai names in order.</summary>
        public static readonly string[] Menpai = { "Shaolin", "Wudang", "Emei", "Huashan", "Quanzhen", "Gaibang",
            "Xueshan", "Mizong", "Xuezhang", "Yinyang", "Songshan", "Kunlun", "Guangming", "Dagong", "Youjian",
            "Longmen", "Qingcheng", "Duanjia", "Taohua", "Baituo", "Xiangyang" };
        /// <summary>EnumXishuType names in order (Quanzhang 0 .. Zhitui 4); each is also an EnumSkillType name.</summary>
        public static readonly string[] Xishu = { "Quanzhang", "Jian", "Bingqi", "Andu", "Zhitui" };
        /// <summary>The starting weapon of each Xishu.</summary>
        public static readonly string[] XishuWeapon = { "EQuanzhang1", "EJian1", "EDao1", "EAndu1", "ETui1" };
        /// <summary>EnumPinzhi names in order.</summary>
        public static readonly string[] Pinzhi = { "None", "White", "Green", "Cyan", "Yellow", "Purple", "Orange", "Red" };
        /// <summary>Fragments needed to collect a hero or a skill, by EnumPinzhi.</summary>
        public static readonly int[] NeedCount = { 0, 2, 10, 30, 50, 80, 120, 150 };
        /// <summary>Armor kinds of EnumEquipZL; the others are weapons.</summary>
        public static readonly string[] ArmorZL = { "Jia", "Yi" };
        public static readonly string[] EquipKeys = new[] { "Andu", "Jia", "Yi", "Dao", "Gun", "Jian", "Quanzhang", "Zhua", "Tui" }
            .SelectMany(z => new[] { "E" + z + "1", "E" + z + "2" }).ToArray();
        public static readonly string[] SkillKeys = new[] { "Neigong", "Qinggong", "Jian", "Bingqi", "Andu", "Quanzhang", "Zhitui" }
            .SelectMany(t => new[] { "S" + t + "1", "S" + t + "2", "S" + t + "3" }).ToArray();
        /// <summary>Recruitable heroes: key, name, sex, Xishu, talent, as their NPC rows in src/StreamingAssets/NPC.sql.</summary>
        public static readonly string[][] Pool =
        {
            new[] { "WDaotong", "道童", "M", "1", "None" },
            new[] { "WXiaohunh", "小混混", "M", "0", "None" },
            new[] { "GQuanzhendz", "全真弟子", "M", "1", "None" },
            new[] { "GQufeiyan", "曲飞燕", "F", "1", "None" },
            new[] { "CZengsi", "曾思", "M", "4", "TF4" },
            new[] { "YWudangdz", "武当弟子", "M", "1", "TF5" },
            new[] { "YTiezhangdz", "铁掌帮众", "M", "0", "TF6" },
            new[] { "PRenwox", "任我行", "M", "0", "TF6" },
        };
        /// <summary>The sect of each Jianghu person (EnumNPCMenpai name or "None"), as their JHRen rows in src/StreamingAssets/JHRen.sql.</summary>
        public static readonly Dictionary<string, string> JHRenMenpai = new Dictionary<string, string>
        {
            { "PTXiaoer", "None" }, { "PTShuoshu", "None" }, { "YZhangtianx", "Youjian" }, { "YXiangyou", "Youjian" },
            { "GWanzhens", "Longmen" }, { "GZhaozix", "None" }, { "PTXiangke", "None" }, { "OYuanxuy", "Wudang" },
            { "YZhangsongx", "Wudang" }, { "YWudangdz", "Wudang" }, { "PTLiehu", "None" }, { "WXiaohunh", "None" },
            { "WHdh", "None" }, { "YLieduohen", "None" }, { "CMujunz", "None" },
        };

        /// <summary>A name as it can travel inside the joined strings: the separators | , # ; ^ become full-width.</summary>
        public static string Name(string s)
        {
            return s.Replace('|', '｜').Replace(',', '，').Replace('#', '＃').Replace(';', '；').Replace('^', '＾');
        }

        /// <summary>EnumPinzhi index from an NPC key's first letter.</summary>
        public static int PinzhiOf(string npcKey)
        {
            int i = "?WGCYPOR".IndexOf(npcKey.Length > 0 ? npcKey[0] : '?');
            return Math.Max(i, 1);
        }

        /// <summary>Picks a key from a list by a stable hash of a text.</summary>
        public static string PickBy(string[] keys, string text)
        {
            int h = 0;
            foreach (char c in text ?? "")
            {
                h = (h * 31 + c) & 0x7fffffff;
            }
            return keys[h % keys.Length];
        }

        /// <summary>True when the equipment key is armor (Jia, Yi).</summary>
        public static bool IsArmor(string equipKey)
        {
            // 去掉末尾编号再比：EJian 不是 EJia
            return ArmorZL.Any(z => equipKey.TrimEnd('1', '2') == "E" + z);
        }

        /// <summary>EnumPinzhi index of an equipment key as src/StreamingAssets/Equip.sql has it: E&lt;ZL&gt;1 Green (2), E&lt;ZL&gt;2 Purple (5).</summary>
        public static int EquipPinzhi(string equipKey)
        {
            return equipKey.EndsWith("1") ? 2 : 5;
        }

        /// <summary>A new disciple made from an NPC key (pool data when it is there).</summary>
        public static Fighter NewDizi(string npcKey)
        {
            string[] row = Pool.FirstOrDefault(p => p[0] == npcKey) ?? new[] { npcKey, npcKey, "M", (PinzhiOf(npcKey) % 5).ToString(), "None" };
            int pinzhi = PinzhiOf(npcKey);
            int tier = pinzhi <= 2 ? 1 : pinzhi <= 4 ? 2 : 3;
            int xishu = int.Parse(row[3]);
            Fighter f = new Fighter { ZKey = npcKey, Name = row[1], Sex = row[2], Pinzhi = Pinzhi[pinzhi], Xishu = xishu, Zizhi = 10 + 10 * pinzhi, Tianfu = row[4] };
            f.Skills.Add(new Item("SNeigong" + tier, 0));
            f.Skills.Add(new Item("S" + Xishu[xishu] + tier, 0));
            f.Set[0] = 0;
            f.Set[SlotOf(xishu)] = 1;
            return f;
        }

        /// <summary>The set slot of a Xishu's skill: Wuqi (3) for Jian, Bingqi, Andu; Kongshou (4) for Quanzhang, Zhitui.</summary>
        public static int SlotOf(int xishu)
        {
            return xishu == 0 || xishu == 4 ? 4 : 3;
        }
    }
}
