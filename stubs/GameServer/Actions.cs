// Stands in for the game server's action handlers: each answers the fields its client class reads, in order.
// SFanhui: 1 success, 2 refused, 4 no valid session, 5 data error, 6 not enough resources.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
    public partial class GameServer
    {
        /// <summary>Reply body layout of each action ('i' int, 's' string, 'b' byte), SFanhui first; 1042 is written apart.</summary>
        private static readonly Dictionary<int, string> Layouts = new Dictionary<int, string>
        {
            { 1001, "iss" }, { 1003, "ii" }, { 1005, "i" }, { 1006, "is" }, { 1011, "iiii" }, { 1012, "isiiib" },
            { 1013, "ii" }, { 1014, "iii" }, { 1015, "ii" }, { 1016, "i" }, { 1017, "ii" }, { 1018, "i" }, { 1019, "i" },
            { 1020, "ii" }, { 1021, "iiisss" }, { 1022, "ii" }, { 1023, "ii" }, { 1024, "ii" }, { 1025, "iii" }, { 1026, "i" },
            { 1031, "i" }, { 1033, "iiii" }, { 1034, "is" }, { 1035, "ii" }, { 1039, "i" }, { 1040, "iii" },
            { 1041, "iiiiiis" }, { 1043, "isiiisiiiii" }, { 1044, "i" }, { 1045, "ii" }, { 1046, "i" }, { 1048, "iiiii" },
            { 1049, "is" }, { 1050, "i" }, { 1051, "iiiiiii" }, { 1052, "i" }, { 1053, "iii" }, { 1054, "isii" },
            { 1055, "iii" }, { 1056, "is" }, { 1057, "iss" }, { 1058, "iiii" }, { 1081, "isi" }, { 1082, "isi" },
            { 1083, "isiiiiii" }, { 1084, "isiii" }, { 1085, "iiiiiii" }, { 1086, "iiiiss" }, { 1087, "isisi" },
            { 1088, "ii" }, { 1089, "iiiiii" }, { 1200, "i" }, { 1201, "i" }, { 1203, "i" },
        };

        private static object[] Fail(int code)
        {
            return new object[] { code };
        }

        private static object[] Ok(params object[] values)
        {
            return new object[] { 1 }.Concat(values).ToArray();
        }

        private object[] Handle(Request r)
        {
            Account a = r.Session == null ? null : r.Account;
            // 注册、登录、公告不看会话；建角色之外的其余动作都要先有角色
            bool open = r.ActionId == 1001 || r.ActionId == 1003 || r.ActionId == 1057;
            if (!open && !a.HasRole && r.ActionId != 1005)
            {
                return Fail(2);
            }
            switch (r.ActionId)
            {
                case 1001: return Zhuce(r);
                case 1003: return Denglu(r);
                case 1005: return NewRole(r);
                case 1006: return HashOk(r) ? Ok(Account.Pack(a.ToJson(true))) : Fail(5);
                case 1056: return HashOk(r) ? Ok(Account.Pack(a.ToJson(false))) : Fail(5);
                case 1057: return Ok(Banben, Gonggao);
                case 1011: return Jianzhu(r, a);
                case 1012: return Zhaomu(r, a);
                case 1013: return Fenjie(r, a);
                case 1014: return Qianghua(r, a, a.Equips.FirstOrDefault(e => e.Key == r.S("ZKey") && e.N == r.I("Level")));
                case 1055: return Qianghua(r, a, WornItem(a.Find(r.S("RenZKey")), r.S("ZKey"), r.I("Level")));
                case 1015: return Hecheng(r, a);
                case 1016: return Shiyong(r, a);
                case 1017: return PiliangFenjie(r, a);
                case 1018: return SetSkill(r, a);
                case 1019: return Zhuangbei(r, a);
                case 1046: return Xiexia(r, a);
                case 1020: return Canwu(r, a);
                case 1021: return Yanwu(r, a);
                case 1022: return Dagong(r, a, 1);
                case 1023: return Dagong(r, a, 2);
                case 1024: return Dagong(r, a, 3);
                case 1025: return Dagong(r, a, 4);
                case 1026: return SetZhiwu(r, a);
                case 1031: return Chuzhan(r, a);
                case 1033: return Songli(r, a);
                case 1034: return Yaobaowu(r, a);
                case 1035: return a.Find(r.S("RenZKey")) == null ? Fail(5) : Ok(a.Pilao());
                case 1039: return Zhaohuan(r, a);
                case 1040: return Chongxue(r, a);
                case 1041: return Qiandao(a);
                case 1043: return PlayerInfo(r);
                case 1044: return Xiugaimima(r, a);
                case 1045: return Newbie(r, a);
                case 1048: return Meiri(r, a);
                case 1049: return MeiriAdd(r, a);
                case 1050: return Qiansan(r, a);
                case 1051: return NextHuihe(r, a);
                case 1052: return SetMubiao(r, a);
                case 1053: return HashOk(r) ? Ok(a.JQMubiao, a.JQWanchengdu) : Fail(5);
                case 1054: return Pipei(r, a);
                case 1058: return Zhuanshi(r, a);
                case 1081: return Qingjiao(r, a);
                case 1082: return Touxue(r, a);
                case 1083: return Lueduo(r, a);
                case 1084: return Tiguan(r, a);
                case 1085: return ShiliTask(r, a);
                case 1086: return Jisha(r, a);
                case 1087: return Zhuxian(r, a);
                case 1088: return Lunjian(r, a);
                case 1089: return Jianghulu(a);
                case 1200: a.InChat = true; return Ok();
                case 1201: return Chat(r, a);
                case 1203: a.InChat = false; return Ok();
            }
            throw new BadRequest("unknown action " + r.ActionId);
        }

        /// <summary>HashV = md5hex(the VZkey given at login).</summary>
        private static bool HashOk(Request r)
        {
            return r.S("HashV") == Md5Hex(r.Session.VZkey);
        }

        private bool VersionOk(string vzkey)
        {
            return vzkey.EndsWith("|" + Banben, StringComparison.Ordinal);
        }

        #region account

        private object[] Zhuce(Request r)
        {
            if (!VersionOk(r.S("VZkey")))
            {
                return Fail(4);
            }
            Account a = new Account { UserId = 10001 + _accounts.Count, DeviceId = r.S("DeviceID") };
            a.Passport = (200000 + a.UserId).ToString();
            a.Password = _random.Next(0, 1000000).ToString("D6");
            _accounts.Add(a);
            return Ok(a.Passport, a.Password);
        }

        private object[] Denglu(Request r)
        {
            if (!VersionOk(r.S("VZkey")))
            {
                return Fail(4);
            }
            Account a = _accounts.FirstOrDefault(x => x.Passport == r.S("IPFZhanghao"));
            if (a == null || a.Password != r.S("IPFMima"))
            {
                return Fail(5);
            }
            if (a.Session != null)
            {
                // 同一账号再次登录：踢掉之前的登录
                a.Session.Pushes.Enqueue(new ReplyWriter(0, "", 1007).Int(a.UserId).ToArray());
                a.Session.Kicked = true;
            }
            Session s = new Session { Token = Guid.NewGuid().ToString("N"), Account = a, VZkey = r.S("VZkey") };
            _sessions[s.Token] = s;
            a.Session = s;
            a.InChat = false;
            a.CheckNewDay();
            r.NewToken = s.Token;
            return Ok(a.HasRole ? 1006 : 1005);
        }

        private object[] NewRole(Request r)
        {
            Account a = r.Account;
            if (a.HasRole)
            {
                return Fail(2);
            }
            int xishu = r.I("MainXishu");
            string sex = r.S("Sex");
            if (r.S("RoleName").Length < 2 || r.S("MenpaiName").Length < 3 || (sex != "M" && sex != "F") || xishu < 0 || xishu > 4)
            {
                return Fail(5);
            }
            a.MenpaiName = GameData.Name(r.S("MenpaiName"));
            Fighter f = new Fighter { ZKey = "Player", Name = GameData.Name(r.S("RoleName")), Sex = sex, Pinzhi = "Purple", Xishu = xishu, Zizhi = 60 };
            f.Skills.Add(new Item("SNeigong1", 0));
            f.Skills.Add(new Item("SQinggong1", 0));
            f.Skills.Add(new Item("S" + GameData.Xishu[xishu] + "1", 0));
            f.Set[0] = 0;
            f.Set[1] = 1;
            f.Set[GameData.SlotOf(xishu)] = 2;
            f.Weapon = GameData.XishuWeapon[xishu] + "^1";
            f.Armor = "EYi1^1";
            a.Leader = f;
            foreach (Item s in f.Skills)
            {
                a.Cangjingge.Add(new Item(s.Key, -1));
            }
            a.Equips.Add(new Item("EJia1", 1));
            return Ok();
        }

        private object[] Xiugaimima(Request r, Account a)
        {
            string old = DecodePwd(r.S("OldMima"));
            string neu = DecodePwd(r.S("NewMima"));
            if (old != a.Password || neu == null || neu.Length != 6 || !neu.All(char.IsDigit))
            {
                return Fail(2);
            }
            a.Password = neu;
            return Ok();
        }

        private object[] PlayerInfo(Request r)
        {
            Account p = _accounts.FirstOrDefault(x => x.UserId == r.I("PUserId") && x.HasRole);
            // 查无此人：拒绝（客户端提示没有找到这位玩家）
            if (p == null)
            {
                return Fail(2);
            }
            Fighter z = p.Leader;
            return Ok(p.MenpaiName, p.MenpaiEXP, p.Zhuanshi, p.MenpaiShane, z.Name, z.Xishu, z.Zizhi, z.Exp, p.DWFen,
                Array.IndexOf(GameData.Pinzhi, z.Pinzhi));
        }

        private object[] Newbie(Request r, Account a)
        {
            int id = r.I("NewbieID");
            if (id != a.NewbieI)
            {
                return Fail(5);
            }
            a.NewbieI = id + 1 > 22 ? 99 : id + 1;
            return Ok(id + 1);
        }

        #endregion

        #region sect

        private object[] Jianzhu(Request r, Account a)
        {
            int i = r.I("JianzhuInt");
            if (!HashOk(r) || i < 0 || i >= a.Jianzhu.Length)
            {
                return Fail(5);
            }
            int level = a.Jianzhu[i];
            if (i != 0 && level >= a.Jianzhu[0])
            {
                return Fail(2);
            }
            // 与客户端 Menpai.BtnShengji 的价钱相同
            bool jichu = a.JQMubiao == 0;
            if (level <= 40)
            {
                int need = jichu ? 180 + level * 20 : 200 + level * 25;
                if (a.Tongqian < need)
                {
                    return Fail(6);
                }
                a.Tongqian -= need;
            }
            else
            {
                int need = jichu ? (int)(40 + level * 1.3f) : (int)(50 + level * 1.5f);
                if (a.Yinpiao < need)
                {
                    return Fail(6);
                }
                a.Yinpiao -= need;
            }
            a.Jianzhu[i] = level + 1;
            return Ok(a.Tongqian, a.Yinpiao, level + 1);
        }

        private object[] Zhaomu(Request r, Account a)
        {
            if (!HashOk(r))
            {
                return Fail(5);
            }
            // 普通招募与客户端相同：距上次招募至少两回合
            if (r.S("ZhaomuType") == "Putong")
            {
                if (a.HuiheZong - a.HuiheZhaomu < 2)
                {
                    return Fail(2);
                }
            }
            else if (r.S("ZhaomuType") == "Yuanbao")
            {
                if (a.Yuanbao < 2)
                {
                    return Fail(6);
                }
                a.Yuanbao -= 2;
            }
            else
            {
                return Fail(5);
            }
            // 两种招募都重新计算普通招募的等待回合
            a.HuiheZhaomu = a.HuiheZong;
            string key = GameData.Pool[_random.Next(GameData.Pool.Length)][0];
            Item yx = a.Yingxiongp.FirstOrDefault(y => y.Key == key);
            if (yx != null && yx.N == -1)
            {
                return Ok(key, 1, -1, a.Yuanbao, 0);
            }
            if (yx == null)
            {
                yx = new Item(key, 0);
                a.Yingxiongp.Add(yx);
            }
            // Count 为本次所得碎片数（客户端 YingxiongpAdd 累加）
            yx.N++;
            bool ok = yx.N >= GameData.NeedCount[GameData.PinzhiOf(key)];
            if (ok)
            {
                yx.N = -1;
            }
            return Ok(key, 0, 1, a.Yuanbao, ok ? 1 : 0);
        }

        private object[] Zhaohuan(Request r, Account a)
        {
            string key = r.S("ZHRenZkey");
            // 与客户端 TempYXOne 相同：碎片数够了也算已收录
            if (!a.Yingxiongp.Any(y => y.Key == key && (y.N == -1 || y.N >= GameData.NeedCount[GameData.PinzhiOf(key)])) || a.Find(key) != null || a.Dizi.Count >= 12)
            {
                return Fail(5);
            }
            a.Dizi.Add(GameData.NewDizi(key));
            return Ok();
        }

        private object[] Qiansan(Request r, Account a)
        {
            Fighter d = a.Dizi.FirstOrDefault(x => x.ZKey == r.S("ZHRenZkey"));
            if (d == null)
            {
                return Fail(5);
            }
            a.Dizi.Remove(d);
            a.Chuzhan.Remove(d.ZKey);
            for (int i = 0; i < a.Zhiwu.Length; i++)
            {
                if (a.Zhiwu[i] == d.ZKey)
                {
                    a.Zhiwu[i] = "-1";
                }
            }
            return Ok();
        }

        private object[] Chuzhan(Request r, Account a)
        {
            string[] keys = r.S("CZDiziS").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (keys.Length > 4 || keys.Any(k => a.Dizi.All(d => d.ZKey != k)) || keys.Distinct().Count() != keys.Length)
            {
                return Fail(5);
            }
            a.Chuzhan = keys.ToList();
            return Ok();
        }

        private object[] SetZhiwu(Request r, Account a)
        {
            int i = r.I("Zhiwu");
            string key = r.S("RenZKey");
            // 掌门不兼任其他职务
            if (i < 1 || i > 5 || key == "Player" || a.Find(key) == null)
            {
                return Fail(5);
            }
            for (int k = 1; k < a.Zhiwu.Length; k++)
            {
                if (a.Zhiwu[k] == key)
                {
                    a.Zhiwu[k] = "-1";
                }
            }
            a.Zhiwu[i] = key;
            return Ok();
        }

        private object[] NextHuihe(Request r, Account a)
        {
            if (!HashOk(r))
            {
                return Fail(5);
            }
            if (a.MeiriHuihe >= 30)
            {
                return Fail(2);
            }
            a.HuiheZong++;
            a.MeiriHuihe++;
            a.Xingdong.Clear();
            a.FBPilaoI = 0;
            a.JQWanchengdu = Math.Min(100, a.JQWanchengdu + 10);
            int pjLevel = (int)Math.Round(a.Dizi.Select(d => d.Level).Append(a.Leader.Level).Average());
            // 回合收入：100 铜钱 ×（0.8 + 平均等级 × 0.007）
            a.Tongqian += (int)(100 * (0.8 + pjLevel * 0.007));
            return Ok(a.JQMubiao, a.JQWanchengdu, a.HuiheZong, a.MeiriHuihe, a.MenpaiShane, pjLevel);
        }

        private object[] SetMubiao(Request r, Account a)
        {
            int i = r.I("MubiaoI");
            if (i < 0 || i > 4)
            {
                return Fail(5);
            }
            a.JQMubiao = i;
            a.JQWanchengdu = 0;
            return Ok();
        }

        private object[] Qiandao(Account a)
        {
            if (a.QiriInt >= 7 || a.QiriDay == a.DengluDay)
            {
                return Fail(2);
            }
            a.QiriInt++;
            a.QiriDay = a.DengluDay;
            a.Tongqian += 500;
            a.Yinpiao += 50;
            a.Lingjing += 100;
            string ren = "None";
            if (a.QiriInt == 7)
            {
                // 第七天送一位英雄
                ren = GameData.Pool[3][0];
                Item yx = a.Yingxiongp.FirstOrDefault(y => y.Key == ren);
                if (yx != null && yx.N == -1)
                {
                    ren = "Have";
                }
                else
                {
                    a.Yingxiongp.Remove(yx);
                    a.Yingxiongp.Add(new Item(ren, -1));
                }
            }
            return Ok(a.Tongqian, a.Yinpiao, a.Lingjing, a.QiriInt, a.QiriDay, ren);
        }

        private object[] Meiri(Request r, Account a)
        {
            int i = r.I("CoI");
            if (i < 0 || i > 2)
            {
                return Fail(5);
            }
            if (a.MeiriLQ[i] == 1)
            {
                return Fail(2);
            }
            // 活跃度：下标 5、7、9、10、11 算两倍
            int huoyue = a.Meiri.Select((n, k) => k == 5 || k == 7 || k >= 9 ? n * 2 : n).Sum();
            if (huoyue < new[] { 40, 90, 160 }[i])
            {
                return Fail(6);
            }
            a.MeiriLQ[i] = 1;
            a.Yinpiao += 20 * (i + 1);
            a.MenpaiEXP += 100 * (i + 1);
            a.Yanjiudian += 10 * (i + 1);
            a.Yueli += 10 * (i + 1);
            return Ok(a.Yinpiao, a.MenpaiEXP, a.Yanjiudian, a.Yueli);
        }

        private object[] MeiriAdd(Request r, Account a)
        {
            int i = r.I("MeiriI");
            if (i < 0 || i >= a.Meiri.Length)
            {
                return Fail(5);
            }
            a.Meiri[i]++;
            return Ok(string.Join("|", a.Meiri));
        }

        #endregion

        #region fighters and items

        private static Item ParseItem(string s)
        {
            string[] p = s.Split('^');
            return new Item(p[0], int.Parse(p[1]));
        }

        /// <summary>The worn weapon or armor "key^level" of a fighter as an item, or null.</summary>
        private static Item WornItem(Fighter f, string key, int level)
        {
            string s = key + "^" + level;
            return f != null && (f.Weapon == s || f.Armor == s) ? new Item(key, level) : null;
        }

        private object[] Qianghua(Request r, Account a, Item e)
        {
            if (e == null)
            {
                return Fail(5);
            }
            bool armor = GameData.IsArmor(e.Key);
            int ziyuan = armor ? a.Pige : a.Tiekuang;
            if (a.Yinpiao < 5 * e.N || ziyuan < 10 * e.N)
            {
                return Fail(6);
            }
            a.Yinpiao -= 5 * e.N;
            ziyuan -= 10 * e.N;
            if (armor)
            {
                a.Pige = ziyuan;
            }
            else
            {
                a.Tiekuang = ziyuan;
            }
            if (r.ActionId == 1055)
            {
                // 弟子身上的装备
                Fighter f = a.Find(r.S("RenZKey"));
                string up = e.Key + "^" + (e.N + 1);
                if (armor)
                {
                    f.Armor = up;
                }
                else
                {
                    f.Weapon = up;
                }
            }
            else
            {
                e.N++;
            }
            return Ok(a.Yinpiao, ziyuan);
        }

        private object[] Fenjie(Request r, Account a)
        {
            Item e = a.Equips.FirstOrDefault(x => x.Key == r.S("ZKey") && x.N == r.I("Level"));
            if (e == null)
            {
                return Fail(5);
            }
            a.Equips.Remove(e);
            a.Lingjing += 20 * e.N;
            return Ok(a.Lingjing);
        }

        private object[] PiliangFenjie(Request r, Account a)
        {
            // 按数据表的装备品质（GameData.EquipPinzhi）
            int pinzhi = r.I("PinzhiI");
            List<Item> all = a.Equips.Where(e => GameData.EquipPinzhi(e.Key) == pinzhi).ToList();
            if (all.Count == 0)
            {
                return Fail(2);
            }
            foreach (Item e in all)
            {
                a.Equips.Remove(e);
                a.Lingjing += 20 * e.N;
            }
            return Ok(a.Lingjing);
        }

        private object[] Hecheng(Request r, Account a)
        {
            List<Item> list = r.S("Type") == "Canye" ? a.Cangjingge : r.S("Type") == "DiziSuipian" ? a.Yingxiongp : null;
            Item c = list == null ? null : list.FirstOrDefault(x => x.Key == r.S("ZKey"));
            if (c == null || c.N == -1)
            {
                return Fail(5);
            }
            if (c.N < r.I("Count"))
            {
                return Fail(6);
            }
            c.N = -1;
            return Ok(c.N);
        }

        private object[] Shiyong(Request r, Account a)
        {
            List<Item> list = r.S("Type") == "Book" ? a.Cangjingge : r.S("Type") == "Dizi" ? a.Yingxiongp : null;
            if (list == null || r.S("ZKey").Length == 0)
            {
                return Fail(5);
            }
            list.RemoveAll(x => x.Key == r.S("ZKey"));
            list.Add(new Item(r.S("ZKey"), -1));
            return Ok();
        }

        private object[] SetSkill(Request r, Account a)
        {
            Fighter f = a.Find(r.S("RenZKey"));
            string[] p = r.S("SetS").Split('|', '=');
            int[] set = new int[5];
            if (f == null || p.Length != 5)
            {
                return Fail(5);
            }
            for (int i = 0; i < 5; i++)
            {
                if (!int.TryParse(p[i], out set[i]) || set[i] < -1 || set[i] >= f.Skills.Count)
                {
                    return Fail(5);
                }
            }
            f.Set = set;
            return Ok();
        }

        private object[] Zhuangbei(Request r, Account a)
        {
            Fighter f = a.Find(r.S("RenZKey"));
            Item e = a.Equips.FirstOrDefault(x => x.Key == r.S("EquipZKey") && x.N == r.I("EquipLevel"));
            bool weapon = r.I("IsWeapon") == 1;
            if (f == null || e == null || GameData.IsArmor(e.Key) == weapon)
            {
                return Fail(5);
            }
            a.Equips.Remove(e);
            string old = weapon ? f.Weapon : f.Armor;
            if (old != "None")
            {
                a.Equips.Add(ParseItem(old));
            }
            if (weapon)
            {
                f.Weapon = e.ToString();
            }
            else
            {
                f.Armor = e.ToString();
            }
            return Ok();
        }

        private object[] Xiexia(Request r, Account a)
        {
            Fighter f = a.Find(r.S("RenZKey"));
            Item e = WornItem(f, r.S("ZKey"), r.I("Level"));
            if (e == null)
            {
                return Fail(5);
            }
            if (f.Weapon == e.ToString())
            {
                f.Weapon = "None";
            }
            else
            {
                f.Armor = "None";
            }
            a.Equips.Add(e);
            return Ok();
        }

        private object[] Canwu(Request r, Account a)
        {
            Fighter f = a.Find(r.S("RenZKey"));
            string skill = r.S("CanwuSkillZKey");
            // 只能参悟藏经阁已收录的武功；参悟算作今日行动
            if (f == null || !a.Cangjingge.Any(c => c.Key == skill && c.N == -1) || f.Skills.Any(s => s.Key == skill))
            {
                return Fail(5);
            }
            if (a.Yanjiudian < 50 || f.Skills.Count >= r.I("Rongliang"))
            {
                return Fail(6);
            }
            a.Yanjiudian -= 50;
            f.Skills.Add(new Item(skill, 0));
            Xingdong(a, f.ZKey);
            return Ok(a.Yanjiudian);
        }

        private object[] Yanwu(Request r, Account a)
        {
            Fighter f = a.Find(r.S("RenZKey"));
            int fen = r.I("XYXFen");
            if (f == null || fen < 0)
            {
                return Fail(5);
            }
            int add = fen * 10;
            f.Exp += add;
            a.Yanjiudian += fen;
            // 演武经验也给装着的前三门功夫
            string[] keys = { "None", "None", "None" };
            int k = 0;
            foreach (int i in f.Set)
            {
                if (i >= 0 && k < 3)
                {
                    f.Skills[i].N += add;
                    keys[k++] = f.Skills[i].Key;
                }
            }
            Xingdong(a, f.ZKey);
            return Ok(add, a.Yanjiudian, keys[0], keys[1], keys[2]);
        }

        private object[] Dagong(Request r, Account a, int kind)
        {
            Fighter f = a.Find(r.S("RenZKey"));
            if (f == null)
            {
                return Fail(5);
            }
            if (a.Xingdong.Contains(f.ZKey))
            {
                return Fail(2);
            }
            Xingdong(a, f.ZKey);
            switch (kind)
            {
                case 1: return Ok(a.Tongqian += 100);
                case 2: return Ok(a.Tiekuang += 20);
                case 3: return Ok(a.Pige += 20);
                default:
                    a.MenpaiEXP += 50;
                    return Ok(a.Yanjiudian += 20, a.MenpaiEXP);
            }
        }

        private static void Xingdong(Account a, string key)
        {
            if (!a.Xingdong.Contains(key))
            {
                a.Xingdong.Add(key);
            }
        }

        private object[] Chongxue(Request r, Account a)
        {
            Fighter f = a.Find(r.S("RenZKey"));
            int xue = r.I("XueI");
            // 与客户端相同：黄色品质以上；掌门经脉上限 4000，弟子为品质的立方×30
            int pinzhi = f == null ? 0 : Array.IndexOf(GameData.Pinzhi, f.Pinzhi);
            int max = f != null && f.ZKey == "Player" ? 4000 : pinzhi * pinzhi * pinzhi * 30;
            if (f == null || xue < 0 || xue > 7 || pinzhi < 4 || f.Xue[xue] >= max)
            {
                return Fail(5);
            }
            if (a.Lingjing < 200)
            {
                return Fail(6);
            }
            a.Lingjing -= 200;
            f.Xue[xue] = Math.Min(max, f.Xue[xue] + 10);
            return Ok(a.Lingjing, f.Xue[xue]);
        }

        private object[] Zhuanshi(Request r, Account a)
        {
            int xishu = r.I("NewXishu");
            if (xishu < 0 || xishu > 4)
            {
                return Fail(5);
            }
            int need = 60 + 8 * a.Zhuanshi;
            int menpaiLevel = (int)Math.Floor(Math.Sqrt(a.MenpaiEXP / 100.0)) + 1;
            if (a.Zhuanshi >= 5 || menpaiLevel < need || a.Leader.Level < need)
            {
                return Fail(6);
            }
            a.Zhuanshi++;
            Fighter z = a.Leader;
            z.Zhuanshi = a.Zhuanshi;
            z.Exp = 1;
            z.Xishu = xishu;
            z.Skills.Clear();
            z.Set = new[] { -1, -1, -1, -1, -1 };
            return Ok(a.Zhuanshi, a.MenpaiEXP, xishu);
        }

        #endregion

        #region jianghu

        private int MenpaiIndex(string name)
        {
            return Array.IndexOf(GameData.Menpai, name);
        }

        private object[] Songli(Request r, Account a)
        {
            int m = MenpaiIndex(r.S("Menpai"));
            int i = r.I("SongliI");
            if (m < 0 || i < 1 || i > 4 || a.Find(r.S("RenZKey")) == null)
            {
                return Fail(5);
            }
            // 礼：1 拜帖（免费），2 三百铜钱，3 二十银票，4 一枚英雄令
            int ziyuan = 0;
            if (i == 2 && a.Tongqian < 300 || i == 3 && a.Yinpiao < 20 || i == 4 && a.Yingxiongling < 1)
            {
                return Fail(6);
            }
            switch (i)
            {
                case 2: ziyuan = a.Tongqian -= 300; break;
                case 3: ziyuan = a.Yinpiao -= 20; break;
                case 4: ziyuan = a.Yingxiongling -= 1; break;
            }
            int gain = new[] { 0, 5, 10, 20, 50 }[i];
            a.Haogan[m] += gain;
            Xingdong(a, r.S("RenZKey"));
            return Ok(gain, i - 1, ziyuan);
        }

        private object[] Yaobaowu(Request r, Account a)
        {
            int m = r.I("MenpaiiI");
            if (m < 0 || m >= GameData.Menpai.Length || a.Find(r.S("RenZKey")) == null)
            {
                return Fail(5);
            }
            if (a.Yaobaowu.Contains(GameData.Menpai[m]))
            {
                return Fail(2);
            }
            a.Yaobaowu.Add(GameData.Menpai[m]);
            string key = GameData.EquipKeys[m % GameData.EquipKeys.Length];
            a.Equips.Add(new Item(key, 1));
            // 与客户端相同：要宝物不算今日行动
            return Ok(key);
        }

        /// <summary>Adds fragments to a Cangjingge or Yingxiongp entry unless it is already collected.</summary>
        private static void AddSuipian(List<Item> list, string key, int count)
        {
            Item c = list.FirstOrDefault(x => x.Key == key);
            if (c == null)
            {
                list.Add(new Item(key, count));
            }
            else if (c.N != -1)
            {
                c.N += count;
            }
        }

        private object[] Qingjiao(Request r, Account a)
        {
            if (a.Find(r.S("RenZKey")) == null)
            {
                return Fail(5);
            }
            Xingdong(a, r.S("RenZKey"));
            if (r.I("IsWin") != 1)
            {
                return Ok("None", 0);
            }
            string canye = GameData.PickBy(GameData.SkillKeys, r.S("QingjiaoRenZKey"));
            AddSuipian(a.Cangjingge, canye, 1);
            return Ok(canye, 1);
        }

        private object[] Touxue(Request r, Account a)
        {
            if (a.Find(r.S("RenZKey")) == null)
            {
                return Fail(5);
            }
            Xingdong(a, r.S("RenZKey"));
            // 被偷者所属门派的好感降低答复的 5；无门派则不降
            string menpai;
            int m = MenpaiIndex(GameData.JHRenMenpai.TryGetValue(r.S("TouxueRenZKey"), out menpai) ? menpai : "None");
            if (m >= 0)
            {
                a.Haogan[m] -= 5;
            }
            // 十分以上偷到一页残页（客户端按一页入账）
            if (r.I("XYXFen") < 10)
            {
                return Ok("None", 5);
            }
            string canye = GameData.PickBy(GameData.SkillKeys, r.S("TouxueRenZKey"));
            AddSuipian(a.Cangjingge, canye, 1);
            return Ok(canye, 5);
        }

        private object[] Lueduo(Request r, Account a)
        {
            Fighter f = a.Find(r.S("RenZKey"));
            int m = MenpaiIndex(r.S("Menpai"));
            if (f == null || m < 0)
            {
                return Fail(5);
            }
            Xingdong(a, f.ZKey);
            string canye = "None";
            if (r.I("IsWin") == 1)
            {
                canye = GameData.PickBy(GameData.SkillKeys, r.S("Menpai"));
                AddSuipian(a.Cangjingge, canye, 1);
                a.Haogan[m] -= 10;
                a.Tongqian += 200;
                a.Yanjiudian += 20;
                a.Tiekuang += 20;
                a.Pige += 20;
                f.Exp += 100;
            }
            return Ok(canye, a.Haogan[m], a.Tongqian, a.Yanjiudian, a.Tiekuang, a.Pige, f.Exp);
        }

        private object[] Tiguan(Request r, Account a)
        {
            Fighter f = a.Find(r.S("RenZKey"));
            int m = MenpaiIndex(r.S("Menpai"));
            if (f == null || m < 0)
            {
                return Fail(5);
            }
            Xingdong(a, f.ZKey);
            if (r.I("IsWin") != 1)
            {
                return Ok("None", 0, a.Haogan[m], f.Exp);
            }
            string canye = GameData.PickBy(GameData.SkillKeys, r.S("Menpai") + "Tiguan");
            AddSuipian(a.Cangjingge, canye, 1);
            a.Haogan[m] -= 5;
            f.Exp += 150;
            return Ok(canye, 1, a.Haogan[m], f.Exp);
        }

        private object[] ShiliTask(Request r, Account a)
        {
            int m = r.I("Shili");
            if (a.Find(r.S("RenZKey")) == null || m < 0 || m >= GameData.Menpai.Length)
            {
                return Fail(5);
            }
            if (r.I("IsWin") == 1)
            {
                a.Haogan[m] += 10;
                a.Tongqian += 300;
                a.MenpaiEXP += 100;
                a.Yanjiudian += 30;
                a.Tiekuang += 10;
                a.Pige += 10;
            }
            return Ok(a.Haogan[m], a.Tongqian, a.MenpaiEXP, a.Yanjiudian, a.Tiekuang, a.Pige);
        }

        private object[] Jisha(Request r, Account a)
        {
            Fighter f = a.Find(r.S("RenZKey"));
            int level = r.I("Level");
            bool boss = r.I("IsBoss") == 1;
            int cost = boss ? 30 : 10;
            if (f == null || level < 1)
            {
                return Fail(5);
            }
            // 与客户端相同：精力须大于 0，BOSS 须 30；耗尽为止
            if (a.FBPilaoI <= 0 || boss && a.FBPilaoI < cost)
            {
                return Fail(6);
            }
            a.FBPilaoI = Math.Max(0, a.FBPilaoI - cost);
            string e1 = "None", e2 = "None";
            if (r.I("IsWin") == 1)
            {
                f.Exp += level * 10;
                a.Tongqian += level * 20;
                e1 = GameData.PickBy(GameData.EquipKeys, f.ZKey + level);
                a.Equips.Add(new Item(e1, 1));
                if (boss)
                {
                    e2 = GameData.PickBy(GameData.EquipKeys, f.ZKey + level + "Boss");
                    a.Equips.Add(new Item(e2, 1));
                }
            }
            return Ok(f.Exp, a.FBPilaoI, a.Tongqian, e1, e2);
        }

        private object[] Zhuxian(Request r, Account a)
        {
            string zx = r.S("ZhuxianZKey");
            if (a.Find(r.S("RenZKey")) == null || zx.Length == 0)
            {
                return Fail(5);
            }
            if (a.ZhuxianOK.Contains(zx))
            {
                return Fail(2);
            }
            if (r.I("IsWin") != 1)
            {
                return Ok("None", 0, "None", 0);
            }
            a.ZhuxianOK.Add(zx);
            string dizi = GameData.PickBy(GameData.Pool.Select(p => p[0]).ToArray(), zx);
            string skill = GameData.PickBy(GameData.SkillKeys, zx);
            AddSuipian(a.Yingxiongp, dizi, 10);
            AddSuipian(a.Cangjingge, skill, 10);
            return Ok(dizi, 10, skill, 10);
        }

        private object[] Jianghulu(Account a)
        {
            if (a.JHLInt > 25)
            {
                return Fail(2);
            }
            a.Tongqian += 100 * a.JHLInt;
            a.Yueli += 10;
            a.Yingxiongling += 1;
            a.Yanjiudian += 10;
            a.JHLInt++;
            return Ok(a.Tongqian, a.Yueli, a.Yingxiongling, a.JHLInt, a.Yanjiudian);
        }

        #endregion

        #region lunjian and chat

        private object[] Pipei(Request r, Account a)
        {
            if (!HashOk(r))
            {
                return Fail(5);
            }
            if (a.TZCount >= 10)
            {
                return Fail(6);
            }
            // 段位分最接近的另一个有角色的账号
            Account d = _accounts.Where(x => x != a && x.HasRole).OrderBy(x => Math.Abs(x.DWFen - a.DWFen)).FirstOrDefault();
            if (d == null)
            {
                return Fail(2);
            }
            a.TZCount++;
            IEnumerable<string> fighters = new[] { d.Leader }.Concat(d.Chuzhan.Select(d.Find)).Select(f => f.ToFighterString());
            string list = d.UserId + "|" + d.MenpaiName + "|" + d.Leader.Name + "|" + string.Join("|", fighters);
            int mxi = d.Leader.Xishu + (d.Leader.Sex == "F" ? 5 : 0);
            return Ok(list, a.TZCount, mxi);
        }

        private object[] Lunjian(Request r, Account a)
        {
            if (r.I("IsWin") == 1)
            {
                a.DWFen += 20;
                byte[] pm = new ReplyWriter(0, "", 1204).Str(a.MenpaiName).Str(a.Leader.Name)
                    .Str("论剑获胜，段位分升至" + a.DWFen).Int(a.UserId).ToArray();
                foreach (Account x in _accounts)
                {
                    Push(x, pm);
                }
            }
            else
            {
                a.DWFen = Math.Max(0, a.DWFen - 10);
            }
            return Ok(a.DWFen);
        }

        private object[] Chat(Request r, Account a)
        {
            string msg = r.S("Message");
            if (!a.InChat)
            {
                return Fail(2);
            }
            if (msg.Length == 0 || msg.Length > 25)
            {
                return Fail(5);
            }
            byte[] p = new ReplyWriter(0, "", 1202).Str(a.MenpaiName).Str(a.Leader.Name).Str(msg).Int(a.UserId)
                .Int(a.Leader.Exp).Int(a.DWFen).Int(a.Zhuanshi).ToArray();
            foreach (Account x in _accounts.Where(x => x.InChat))
            {
                Push(x, p);
            }
            return Ok();
        }

        /// <summary>1042: PHType "EXP" (by MenpaiEXP) or "Lunjian" (by DWFen): type, count, then one record per account.</summary>
        private byte[] Paihang(Request r)
        {
            string type = r.S("PHType");
            if (type != "EXP" && type != "Lunjian")
            {
                return new ReplyWriter(1, "bad PHType " + type, 1042).ToArray();
            }
            List<Account> list = _accounts.Where(x => x.HasRole)
                .OrderByDescending(x => type == "EXP" ? x.MenpaiEXP : x.DWFen).Take(50).ToList();
            ReplyWriter w = new ReplyWriter(0, "", 1042).Str(type).Int(list.Count);
            foreach (Account x in list)
            {
                w.RecordBegin().Int(x.UserId).Str(x.MenpaiName).Str(x.Leader.Name).Int(x.Zhuanshi).Int(x.MenpaiEXP).Int(x.DWFen).RecordEnd();
            }
            return w.ToArray();
        }

        #endregion
    }
}
