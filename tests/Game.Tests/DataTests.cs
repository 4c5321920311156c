// Tests of the data rules the jobs rest on: fighters from the NPC table, their figures, sect level and
// building cost, the account data of 1006, and the table lookups, through the real classes and shipped data.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EvlaVia;
using GameServerStandIn;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataTests
    {
        [Fact]
        public void NpcRowGivesAFighterWithItsSkillsJuezhaoSlotsGearAndFullHP()
        {
            // SCNPCRenD builds the fighter from the "PQingczl" row, and the assertions below pin
            // its name, quality, type, talent and skill keys in row order.
            RenD d = RenFun.GO.SCNPCRenD("PQingczl");
            Assert.Equal("青城长老", d.Name);
            Assert.Equal(EnumPinzhi.Purple, d.Pinzhi);
            Assert.Equal(EnumXishuType.Jian, d.XishuType);
            Assert.Equal("TF5", d.Tianfu.ZKey);
            Assert.True(d.IsNPC);
            Assert.Equal(new[] { "SNeigong3", "SQinggong3", "SJian3", "SQuanzhang3", "TJiujie" }, d.SkillList.Select(s => s.ZKey));
            // NPC 的武功满层
            Assert.All(d.SkillList, s => Assert.Equal(10, s.Level));
            // Index 2 is the sword skill SJian3, so its two juezhao must come from the same row.
            Assert.Equal(new[] { "JZJian3", "JZJian4" }, d.SkillList[2].JuezhaoList.Select(j => j.ZKey));
            // SetS 0;1;4;2;3
            Assert.Same(d.SkillList[0], d.ZBNeigong);
            Assert.Same(d.SkillList[1], d.ZBQinggong);
            Assert.Same(d.SkillList[4], d.ZBTeji);
            Assert.Same(d.SkillList[2], d.ZBWuqi);
            Assert.Same(d.SkillList[3], d.ZBKongshou);
            // 装备等级 1 + 50/10
            Assert.Equal(("EJian2", 6, true), (d.ZBWeapon.ZKey, d.ZBWeapon.Level, d.ZBWeapon.IsOn));
            Assert.Equal(("EYi2", 6, true), (d.ZBArmor.ZKey, d.ZBArmor.Level, d.ZBArmor.IsOn));
            // A freshly built NPC starts with full HP and full mana.
            Assert.True(d.MaxHP > 0 && d.HP == d.MaxHP && d.Mana == d.MaxMana);

            // 无装备、特技位为 -1 的一行
            RenD w = RenFun.GO.SCNPCRenD("WDaotong");
            // Empty slots and missing gear give empty keys, while a missing talent leaves its ZKey
            // null, so callers must check both forms.
            Assert.Equal("", w.ZBTeji.ZKey);
            Assert.Equal("", w.ZBWeapon.ZKey);
            Assert.Equal("", w.ZBArmor.ZKey);
            Assert.Null(w.Tianfu.ZKey);
            Assert.Equal(w.MaxHP, w.HP);
        }

        [Fact]
        public void RefreshRenDRaisesTheFiguresWithLevelAndWithEquipment()
        {
            RenD d = RenFun.GO.SCNPCRenD("WDaotong");
            int hp = d.MaxHP, mana = d.MaxMana, zhanli = d.Zhanli, xishu = d.XishuJian;
            float mingzhong = d.Mingzhong;
            // RefreshRenD recomputes from the current level, so raising the level alone does
            // nothing until the refresh below.
            d.Level += 20;
            RenFun.GO.RefreshRenD(d, 1f);
            Assert.True(d.MaxHP > hp && d.MaxMana > mana && d.Zhanli > zhanli && d.XishuJian > xishu && d.Mingzhong > mingzhong);

            hp = d.MaxHP;
            zhanli = d.Zhanli;
            // The base values are taken before new gear goes on, so the deltas below isolate the
            // gear's share.
            float weili = d.ZBWuqi.Weili, shanbi = d.Shanbi;
            d.ZBWeapon = EquipFun.GO.SCEquip("EJian1", 3);
            d.ZBArmor = EquipFun.GO.SCEquip("EYi1", 3);
            // Both pieces are switched on before the refresh, as the NPC's own gear was.
            d.ZBWeapon.IsOn = d.ZBArmor.IsOn = true;
            RenFun.GO.RefreshRenD(d, 1f);
            // 防具主属性加生命，附加闪避；武器的剑法威力加到剑法上
            Assert.Equal(hp + 30, d.MaxHP);
            Assert.Equal(shanbi + 6, d.Shanbi);
            Assert.Equal(weili + 6, d.ZBWuqi.Weili);
            Assert.True(d.Zhanli > zhanli);

            // 生命上限按比例，至少 1，生命满
            hp = d.MaxHP;
            // With ratio 0.5, max HP halves within 1 for rounding; for example, 401 gives 200 or
            // 201.
            RenFun.GO.RefreshRenD(d, 0.5f);
            Assert.True(System.Math.Abs(hp / 2 - d.MaxHP) <= 1 && d.HP == d.MaxHP);
            // Even a zero ratio must leave a living fighter.
            RenFun.GO.RefreshRenD(d, 0f);
            Assert.Equal(1, d.HP);
        }

        [Fact]
        public void MenpaiLevelStepsAtLTimesLTimes100AndBuildingCostSwitchesAt40AndWithTheJichuGoal()
        {
            // Negative and zero EXP both clamp to level 1.
            Assert.Equal(1, ZFun.GO.GetMenpaiLevel(-5));
            Assert.Equal(1, ZFun.GO.GetMenpaiLevel(0));
            // Level L covers EXP from (L-1)*(L-1)*100 to L*L*100-1; for example, level 2 runs from
            // 100 to 399, and 400 is already level 3.
            for (int l = 1; l <= 60; l++)
            {
                Assert.Equal(l, ZFun.GO.GetMenpaiLevel(l * l * 100 - 1));
                Assert.Equal(l + 1, ZFun.GO.GetMenpaiLevel(l * l * 100));
            }
            // The no-argument overload reads LinS.MenpaiEXP; 900 is 3*3*100, which is the first
            // value of level 4.
            LinS.MenpaiEXP = 900;
            Assert.Equal(4, ZFun.GO.GetMenpaiLevel());

            // 与 Menpai.BtnShengji 一致：40级及以下铜钱 200+25L，以上银票 50+1.5L；目标为 Jichu 时 180+20L、40+1.3L
            LinS.JQMubiao = EnumMubiao.Dizi;
            // Worked: L=1 gives 200+25=225, L=40 gives 200+1000=1200, L=41 gives 50+61.5 truncated
            // to 111, and L=100 gives 50+150=200.
            Assert.Equal(new[] { 225, 1200, 111, 200 }, new[] { 1, 40, 41, 100 }.Select(ZFun.GO.GetJianzhuUpEXP));
            LinS.JQMubiao = EnumMubiao.None;
            // A None goal uses the normal formula, like Dizi.
            Assert.Equal(1200, ZFun.GO.GetJianzhuUpEXP(40));
            LinS.JQMubiao = EnumMubiao.Jichu;
            // Worked: 180+20=200, 180+800=980, 40+53.3 truncated to 93, and 40+130=170.
            Assert.Equal(new[] { 200, 980, 93, 170 }, new[] { 1, 40, 41, 100 }.Select(ZFun.GO.GetJianzhuUpEXP));
        }

        [Fact]
        public void GetAllDataFillsLinSAndPlayerDFromTheServerRecord()
        {
            GameServer server = Host.Reset();
            string passport = Host.NewAccount("张无名", "青云门", "F", 3).Get<string>("PassportId");
            // The private _accounts list is read by reflection so the stored record can be edited
            // directly before the client loads it.
            Account a = ((List<Account>)typeof(GameServer).GetField("_accounts", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(server)).Single(x => x.Passport == passport);
            // 记录里再放些列表项
            a.MenpaiEXP = 450;
            a.Tongqian = 1234;
            a.Dizi.Add(GameData.NewDizi("GQufeiyan"));
            a.Dizi.Add(GameData.NewDizi("WDaotong"));
            a.Chuzhan.Add("WDaotong");
            a.Equips.Add(new Item("EDao2", 3));
            a.Yingxiongp.Add(new Item("WXiaohunh", 1));
            a.Xingdong.Add("Player");
            a.Yaobaowu.Add("Wudang");
            a.Jianzhu[2] = 4;

            RenFun.GO.GetAllData();
            Assert.False(LinS.IsDengluDataOK);
            Assert.True(StandIn.RunUntil(() => LinS.IsDengluDataOK));

            RenD p = RenFun.PlayerD;
            Assert.Equal(("Player", "张无名", false, EnumXishuType.Andu, true), (p.ZKey, p.Name, p.IsMan, p.XishuType, p.IsPlayer));
            Assert.Equal(a.Leader.Skills.Select(s => s.Key), p.SkillList.Select(s => s.ZKey));
            Assert.Equal(("EAndu1", "EYi1"), (p.ZBWeapon.ZKey, p.ZBArmor.ZKey));
            Assert.Equal(p.MaxHP, p.HP);
            // 450 EXP lies in the 400 to 899 band, hence sect level 3.
            Assert.Equal((a.UserId, "青云门", 450, 3), (LinS.UserId, LinS.MenpaiName, LinS.MenpaiEXP, LinS.MenpaiLevel));
            Assert.Equal((1234, a.Yinpiao, a.Yuanbao, a.Lingjing), (LinS.Tongqian, LinS.Yinpiao, LinS.Yuanbao, LinS.Lingjing));
            Assert.Equal(new[] { "GQufeiyan", "WDaotong" }, LinS.DiziList.Select(d => d.ZKey));
            Assert.All(LinS.DiziList, d => Assert.True(d.IsPlayerDizi && !d.IsPlayer));
            // The deployed list holds the same object as the second DiziList entry, matched by the
            // key "WDaotong".
            Assert.Same(LinS.DiziList[1], Assert.Single(LinS.ChuzhanDiziList));
            Assert.Equal(a.Equips.Select(e => (e.Key, e.N)), LinS.EquipList.Select(e => (e.ZKey, e.Level)));
            Assert.Equal(a.Cangjingge.Select(c => (c.Key, c.N)), LinS.CangjinggeList.Select(c => (c.Data.ZKey, c.Count)));
            Assert.Equal(("WXiaohunh", 1), (LinS.YingxiongpList[0].Data.ZKey, LinS.YingxiongpList[0].Count));
            Assert.Equal(new[] { "Player" }, LinS.HaveXingdongL);
            // The stored string "Wudang" comes back as the enum value.
            Assert.Equal(new[] { EnumNPCMenpai.Wudang }, LinS.HaveYaobaowuList);
            Assert.Equal(a.Zhiwu, LinS.ZhiwuList);
            // Every building gets an entry; index 2 of the record's array maps to Yanwu.
            Assert.Equal(13, LinS.JianzhuLevelDic.Count);
            Assert.Equal(4, LinS.JianzhuLevelDic[EnumJianzhu.Yanwu]);
            Assert.Equal(12, LinS.MeiriI.Count);
        }

        [Fact]
        public void QueryStringAnswersNoneForAnEmptyValueAndAMissingKey()
        {
            SQLiteHelper sh = new SQLiteHelper();
            Assert.Equal("道童", sh.QueryString("NPC", "Name", "WDaotong"));
            // A key with no row gives the string "None", not null.
            Assert.Equal("None", sh.QueryString("NPC", "Name", "NoSuchNPC"));
            // 同一个共享内存库里临时建一张表放空值
            using (SqliteConnection c = new SqliteConnection("Data Source=EvlaViaData;Mode=Memory;Cache=Shared;Pooling=False"))
            {
                // The shared in-memory cache is opened by name, so the helper's connection sees
                // the table created here.
                c.Open();
                // One row holds an empty string and one holds NULL; both must read as "None".
                Exec(c, "CREATE TABLE DataTestsT (ZKey TEXT PRIMARY KEY, V TEXT); INSERT INTO DataTestsT VALUES ('Kong', ''), ('Null', NULL);");
                try
                {
                    Assert.Equal("None", sh.QueryString("DataTestsT", "V", "Kong"));
                    Assert.Equal("None", sh.QueryString("DataTestsT", "V", "Null"));
                }
                finally
                {
                    // The table is dropped in finally so it does not linger in the shared database
                    // when an assertion fails.
                    Exec(c, "DROP TABLE DataTestsT;");
                    sh.SQLiteClose();
                }
            }
        }

        /// <summary>
        /// Runs statements that return no rows and disposes the command afterwards.
        /// </summary>
        private static void Exec(SqliteConnection c, string sql)
        {
            using (SqliteCommand cmd = c.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }
    }
}
