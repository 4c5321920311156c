// J35–J41 the Jianghu scene: world map, entering a place and walking it, talking to people, gifts,
// treasure, faction task and the duel fights. JianghuScene builds the scene (JianghuFightTests uses it too).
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
    /// <summary>
    /// The Jianghu scene as its scene holds it: the screen (blank-scene call) with its templates, one map
    /// button per MapWhere place under MapOB, and per place a content child of JHContentParentTS named after
    /// it, holding road buttons (OnJHLuBtn) whose MeRenSList lists the JHRen people standing there. The
    /// panels sit under one canvas that KaiguanList hides during a fight. Stable API, shared with other tests.
    /// </summary>
    internal static class JianghuScene
    {
        /// <summary>Road buttons per place: label, position, people ('|'), task node. The first is the origin.</summary>
        public static readonly (string Place, string Label, float X, float Y, string People, bool Task)[] Roads =
        {
            ("Yangzhou", "城门", 0, 0, "PTXiaoer|PTShuoshu", false),
            ("Yangzhou", "客栈", 200, 0, "YZhangtianx|YXiangyou|GWanzhens", false),
            ("Yangzhou", "城郊破庙", 200, 120, "", true),
            ("Yangzhou", "府衙", -200, 0, "GZhaozix", false),
            ("Wudangshan", "山门", 0, 0, "PTXiangke|YWudangdz", false),
            ("Wudangshan", "紫霄宫", 0, 140, "OYuanxuy|YZhangsongx", false),
            ("Heifengling", "山脚", 0, 0, "PTLiehu|CMujunz", false),
            ("Heifengling", "林间", 250, 0, "WXiaohunh|WHdh", false),
            ("Heifengling", "山寨", 250, 140, "YLieduohen", false),
        };

        /// <summary>
        /// Builds the Jianghu screen after SMF.LoadScene("Jianghu") (the SceneManagerFun object must exist).
        /// Map buttons lock by MapWhere.Shengwang against LinS.MenpaiLevel as they are enabled.
        /// </summary>
        public static Jianghu Build()
        {
            // Registered under "Other/TKaiLevel" as a disabled template carrying a Text, and
            // registered before the Jianghu object is created so the path is already known when
            // the scene object comes up.
            StandIn.RegisterPrefab("Other/TKaiLevel", Template<Text>("TKaiLevel"));
            Jianghu jh = StandIn.CreateSceneObject<Jianghu>();
            // One extra canvas object sits under the Jianghu object; every panel listed below is
            // moved under it, so a single object stands for the whole visible screen.
            GameObject canvas = new GameObject("JHCanvas");
            canvas.transform.SetParent(jh.transform, false);
            // SetParent with false keeps each panel's local position and scale instead of
            // recomputing them against the canvas, so the layout the scene object gave them is
            // unchanged.
            foreach (Transform t in new Transform[] { jh.MapOB.transform, jh.PanelToWhereOB.transform, jh.PanelJHOB.transform,
                jh.JHContentParentTS, jh.RenJiaohuOB.transform, jh.SongliOB.transform, jh.FanhuiSYOB.transform, jh.ShiliDianOB.transform })
            {
                t.SetParent(canvas.transform, false);
            }
            // KaiguanList holds only the canvas, so hiding or showing that one entry covers every
            // panel moved in the loop above.
            jh.KaiguanList = new List<GameObject> { canvas };

            // 模板：人物按钮、聊天行、交互按钮
            Replace(ref jh.TempJHRenBtnOB, Template<OnJHRen>("TempJHRenBtnOB"));
            // Ren and J36 read MeText.text on the person buttons, so the template gets a MeText
            // child wired to its OnJHRen component; the Image is added alongside it.
            jh.TempJHRenBtnOB.AddComponent<Image>();
            jh.TempJHRenBtnOB.GetComponent<OnJHRen>().MeText = Child<Text>(jh.TempJHRenBtnOB, "MeText");
            // Replace destroys the placeholder the scene object created and puts the disabled
            // template in the same parent, so the field ends up pointing at the template.
            Replace(ref jh.TempJHChatOne, Template<Text>("TempJHChatOne"));
            Replace(ref jh.TempRenJiaohuOne, Template<TempJHRenJiaohuOne>("TempRenJiaohuOne"));
            // Tap finds interaction buttons through GetComponentInChildren<Text>(), so this
            // template needs a Text child; the template object itself only carries
            // TempJHRenJiaohuOne.
            Child<Text>(jh.TempRenJiaohuOne, "Text");

            // One SQLiteHelper serves every place in the loop and is closed once after it ends.
            SQLiteHelper sql = new SQLiteHelper();
            // Distinct keeps first-seen order, so the Roads table gives three places in the order
            // Yangzhou, Wudangshan, Heifengling, each with one map button and one content object.
            foreach (string place in Roads.Select(r => r.Place).Distinct())
            {
                GameObject b = new GameObject(place);
                // The button stays inactive until all its fields are set at the next step; per the
                // summary above, the lock check runs as the button is enabled, so it needs LockOB,
                // MeString and MeLevel in place first.
                b.SetActive(false);
                b.transform.SetParent(jh.MapOB.transform, false);
                b.AddComponent<Button>();
                b.AddComponent<CanvasGroup>();
                OnMapBtn mb = b.AddComponent<OnMapBtn>();
                mb.LockOB = Child<Transform>(b, "LockOB").gameObject;
                mb.MeString = place;
                // The lock threshold is the Shengwang column of MapWhere for this place; J35
                // expects the Heifengling button to be locked and to show "3" at the starting
                // MenpaiLevel.
                mb.MeLevel = sql.QueryInt("MapWhere", "Shengwang", place);
                // Enabling the button here triggers the lock check; J35 later switches it off and
                // on again to make that check run a second time.
                b.SetActive(true);

                GameObject content = new GameObject(place);
                // Content objects stay inactive; J36 expects entering a place to activate the
                // child whose name matches the place.
                content.SetActive(false);
                content.transform.SetParent(jh.JHContentParentTS, false);
                OnJHContent c = content.AddComponent<OnJHContent>();
                // RenIcon is the marker whose anchoredPosition J36 follows as it walks between
                // road buttons.
                c.RenIconRect = (RectTransform)Child<Transform>(content, "RenIcon");
                Transform lu = Child<Transform>(content, "Lu");
                // Where keeps the table order, so the first row of each place is built first and
                // becomes that place's origin.
                foreach (var r in Roads.Where(r => r.Place == place))
                {
                    GameObject n = new GameObject(r.Label);
                    n.transform.SetParent(lu, false);
                    n.AddComponent<Image>();
                    Child<Text>(n, "Text").text = r.Label;
                    OnJHLuBtn lb = n.AddComponent<OnJHLuBtn>();
                    ((RectTransform)n.transform).anchoredPosition = new Vector2(r.X, r.Y);
                    // OriginJHBtn is still null only while the first road of the place is being
                    // built, because it is set at the end of each pass; in Yangzhou only 城门 gets
                    // IsMeOrigin true.
                    lb.IsMeOrigin = c.OriginJHBtn == null;
                    lb.MeDescription = "此处是" + r.Label;
                    // Empty pieces are dropped, so the task road's "" gives an empty list, not a
                    // list holding one empty name.
                    lb.MeRenSList = r.People.Split('|').Where(p => p.Length > 0).ToList();
                    lb.IsMeTaskDian = r.Task;
                    // The ?? keeps whichever button was stored first, so later roads do not
                    // overwrite the origin.
                    c.OriginJHBtn = c.OriginJHBtn ?? lb;
                }
            }
            // The database is closed only after all three places have read their Shengwang value.
            sql.SQLiteClose();
            return jh;
        }

        /// <summary>Taps the place's map button, "enter", and the chooser row of the given unit; runs until 1035 answered.</summary>
        public static void Enter(Jianghu jh, string place, RenD who)
        {
            // The map button opens the place panel, BtnEnterDidian opens the unit chooser, and
            // then the chooser row holding this unit is tapped; First throws if no active row
            // matches.
            MapBtn(jh, place).BtnMe();
            jh.BtnEnterDidian();
            SceneManagerFun smf = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            Kids<OnTempChooseZJOne>(smf.OnChooseDZZJ.DiziListContentTS).First(o => o.MeRenD == who).BtnMeChoose();
            // Entering finishes only once the place panel becomes active, so this waits for that
            // reply and fails with the given message if it never arrives.
            Assert.True(StandIn.RunUntil(() => jh.PanelJHOB.activeSelf), "1035 not answered");
        }

        /// <summary>The map button of a place.</summary>
        public static OnMapBtn MapBtn(Jianghu jh, string place)
        {
            // Finds the button by name; this works because the map buttons are named after their
            // place. The content objects share those names but live under another parent, so the
            // two cannot clash.
            return jh.MapOB.transform.Find(place).GetComponent<OnMapBtn>();
        }

        /// <summary>A road button of a place by its label.</summary>
        public static OnJHLuBtn Lu(Jianghu jh, string place, string label)
        {
            // The path place/Lu/label mirrors the hierarchy built in Build: content object, then
            // its "Lu" child, then the road button named after its label.
            return jh.JHContentParentTS.Find(place + "/Lu/" + label).GetComponent<OnJHLuBtn>();
        }

        /// <summary>The person button (at the current road button) showing this name.</summary>
        public static OnJHRen Ren(Jianghu jh, string name)
        {
            // Only active person buttons under DownRenParentTS are searched; First throws if none
            // shows this name.
            return Kids<OnJHRen>(jh.DownRenParentTS).First(r => r.MeText.text == name);
        }

        /// <summary>Taps the interaction button with this label ("对话", "送礼" ...) in the open menu.</summary>
        public static void Tap(Jianghu jh, string label)
        {
            // Matches on the first Text found in each button or its children; First throws when no
            // active button carries the label.
            Kids<TempJHRenJiaohuOne>(jh.RenJHParentTS).First(b => b.GetComponentInChildren<Text>().text == label).BtnMe();
        }

        /// <summary>The lines of the place's chat log, oldest first.</summary>
        public static List<string> Log(Jianghu jh)
        {
            // Lines come in child order, so the log reads in the order its lines sit under
            // DCParentTS.
            return Kids<Text>(jh.DCParentTS).Select(t => t.text).ToList();
        }

        /// <summary>Live, active children of a parent carrying T.</summary>
        public static List<T> Kids<T>(Transform parent) where T : Component
        {
            // Only direct children are checked, not grandchildren.
            List<T> l = new List<T>();
            for (int i = 0; i < parent.childCount; i++)
            {
                GameObject g = parent.GetChild(i).gameObject;
                // activeSelf is the child's own flag, so a child switched on still counts even
                // while its parent is hidden; switched-off children, such as templates kept among
                // live rows, are skipped.
                if (g != null && g.activeSelf && g.GetComponent<T>() != null)
                {
                    l.Add(g.GetComponent<T>());
                }
            }
            return l;
        }

        /// <summary>
        /// Templates start disabled so they stay hidden and out of Kids results.
        /// </summary>
        static GameObject Template<T>(string name) where T : Component
        {
            GameObject g = new GameObject(name);
            g.SetActive(false);
            g.AddComponent<T>();
            return g;
        }

        /// <summary>
        /// Adds a named child carrying T and returns that component; false keeps the child's local
        /// transform as set.
        /// </summary>
        static T Child<T>(GameObject parent, string name) where T : Component
        {
            GameObject g = new GameObject(name);
            g.transform.SetParent(parent.transform, false);
            return g.AddComponent<T>();
        }

        static void Replace(ref GameObject field, GameObject template)
        {
            // The placeholder's parent is read before the placeholder is destroyed, and the ref
            // then points the Jianghu field at the template.
            template.transform.SetParent(field.transform.parent, false);
            UnityEngine.Object.Destroy(field);
            field = template;
        }
    }

    public class JianghuTests
    {
        /// <summary>
        /// All three fields are set in Open, which every test calls first.
        /// </summary>
        private SceneManagerFun _smf;
        private Jianghu _jh;
        private Account _acc;

        /// <summary>Logged in (the record shaped and reloaded as login does), then the Jianghu scene loaded and built.</summary>
        private void Open(Action<Account> CoShape = null)
        {
            // Order matters here: log in, build the fight host, find the server record, optionally
            // reshape it, and only then load the scene and build the Jianghu screen, as Build
            // needs the loaded scene.
            _smf = Host.LoggedIn();
            FightHost.Build(_smf);
            _acc = Host.Server.FindAccount(LinS.UserId);
            if (CoShape != null)
            {
                // The shaping runs through Host.Reload, so local state picks it up; in J38 this
                // sets Wudang favour to 30, which the gift panel later shows.
                Host.Reload(_acc, CoShape);
            }
            _smf.LoadScene("Jianghu");
            _jh = JianghuScene.Build();
        }

        /// <summary>The toasts queued or showing.</summary>
        private List<string> Toasts() => Host.Toasts(_smf);

        /// <summary>Taps a road button and lets the marker walk there.</summary>
        private void Walk(string CoPlace, string CoLabel)
        {
            JianghuScene.Lu(_jh, CoPlace, CoLabel).BtnMe();
            // Forty frames are enough for the marker to cover the 200-unit step in J36.
            StandIn.Frames(40);
        }

        /// <summary>Opens the menu of the person with this name and taps the interaction with this label.</summary>
        private void Jiaohu(string CoName, string CoLabel)
        {
            JianghuScene.Ren(_jh, CoName).BtnMe();
            // One frame lets the menu fill with its interaction buttons before Tap looks for one.
            StandIn.Frame();
            JianghuScene.Tap(_jh, CoLabel);
        }

        /// <summary>Clicks through the open dialogue; returns the NPC's last line.</summary>
        private string Duihua()
        {
            // The starting text is kept in case no NPC line shows while clicking.
            string s = _smf.OnDuihua.TextNPCHua.text;
            // At most 20 presses; the text is only kept while the NPC line object is showing, so
            // the player's lines do not replace it.
            for (int i = 0; i < 20 && _smf.OnDuihua.gameObject.activeSelf; i++)
            {
                s = _smf.OnDuihua.NPCHuaOB.activeSelf ? _smf.OnDuihua.TextNPCHua.text : s;
                _smf.OnDuihua.BtnEnterNext();
            }
            // If 20 presses did not close the dialogue, the test fails here.
            Assert.False(_smf.OnDuihua.gameObject.activeSelf);
            return s;
        }

        /// <summary>Ends the fight as FightScene.JieshuFight does and waits for the result sheet.</summary>
        private void Jieshu(bool CoWin)
        {
            Assert.True(LinS.IsInFight);
            // The win flag is set before FightHui so the result sheet is built for the chosen
            // outcome.
            LinS.FightInfo.IsPlayerWin = CoWin;
            _smf.FightHui();
            Assert.True(StandIn.RunUntil(() => _smf.OnJiesuan.JiesuanOB.activeSelf));
        }

        private static string[] Keys(List<RenD> CoL)
        {
            // Keys stay in list order, so line-up comparisons also check order.
            return CoL.Select(d => d.ZKey).ToArray();
        }

        [Fact]
        public void J35_MapShowsAPlaceAndLocksPlacesAboveTheSectLevel()
        {
            Open();
            OnMapBtn hei = JianghuScene.MapBtn(_jh, "Heifengling");
            Assert.True(JianghuScene.MapBtn(_jh, "Yangzhou").GetComponent<Button>().interactable);
            // At the starting sect level the place is locked: button off, alpha 0.2, lock shown,
            // level label reading "3".
            Assert.Equal((false, 0.2f, true, "3"), (hei.GetComponent<Button>().interactable, hei.GetComponent<CanvasGroup>().alpha,
                hei.LockOB.activeSelf, hei.LevelOB.GetComponent<Text>().text));

            JianghuScene.MapBtn(_jh, "Wudangshan").BtnMe();
            Assert.True(_jh.PanelToWhereOB.activeSelf);
            // The destination panel's fields for Wudangshan, ending with the level "5" it needs.
            Assert.Equal(new[] { "武当山", "无", "武当派", "无", "武林盛事", "无", "5" }, new[] { _jh.TToWName.text, _jh.TToWShop.text,
                _jh.TToWMenpai.text, _jh.TToWShili.text, _jh.TToWZhuxian.text, _jh.TToWLianji.text, _jh.TToWShengwang.text });
            _jh.BtnCloseToWhere();
            Assert.False(_jh.PanelToWhereOB.activeSelf);

            // 声望够了再打开：解锁，等级标签收起
            LinS.MenpaiLevel = 3;
            // Switching the button off and on reruns the enable-time lock check with MenpaiLevel
            // now 3.
            hei.gameObject.SetActive(false);
            hei.gameObject.SetActive(true);
            Assert.Equal((true, 1f, false, false), (hei.GetComponent<Button>().interactable, hei.GetComponent<CanvasGroup>().alpha,
                hei.LockOB.activeSelf, hei.LevelOB.activeSelf));

            // The back button returns to the Main scene.
            _jh.BtnFanhuiSY();
            Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void J36_EnteringAPlaceShowsItsPeopleAndTheMarkerWalksOnlyToNeighbours()
        {
            Open();
            JianghuScene.Enter(_jh, "Yangzhou", RenFun.PlayerD);
            StandIn.Frame();
            // Entering hides the map, shows the place panel with the account's FBPilaoI, and
            // activates the Yangzhou content.
            Assert.Equal((false, true, _acc.FBPilaoI.ToString(), true), (_jh.MapOB.activeSelf, _jh.PanelJHOB.activeSelf, _jh.TToFBPilao.text,
                _jh.JHContentParentTS.Find("Yangzhou").gameObject.activeSelf));
            Assert.Equal("城门", _jh.TDiDianName.text);
            // The people come from the origin road's list in order: PTXiaoer, then PTShuoshu.
            Assert.Equal(new[] { "店小二", "说书先生" }, JianghuScene.Kids<OnJHRen>(_jh.DownRenParentTS).Select(r => r.MeText.text));
            Assert.Equal(new[] { "店小二吆喝道：上好的女儿红，客官尝尝！" }, JianghuScene.Log(_jh));

            // 斜向 200/120 太远：不动；横向 200：走过去，地图跟着居中
            RectTransform ren = _jh.OnJHContent.RenIconRect;
            JianghuScene.Lu(_jh, "Yangzhou", "城郊破庙").BtnMe();
            StandIn.Frames(30);
            // The diagonal road is not reachable, so after 30 frames the marker is still at the
            // origin.
            Assert.Equal(Vector2.zero, ren.anchoredPosition);
            JianghuScene.Lu(_jh, "Yangzhou", "客栈").BtnMe();
            StandIn.Frames(40);
            // After the walk the marker sits at (200, 0) and the content is shifted to (-200, 0),
            // which keeps the marker centred.
            Assert.Equal((new Vector2(200, 0), new Vector2(-200, 0)), (ren.anchoredPosition, ((RectTransform)_jh.OnJHContent.transform).anchoredPosition));
            Assert.Equal(("客栈", 3), (_jh.TDiDianName.text, JianghuScene.Kids<OnJHRen>(_jh.DownRenParentTS).Count));
            // Arriving adds one line to the log, making two.
            Assert.Equal(2, JianghuScene.Log(_jh).Count);

            // 离开：回到地图，日志清空
            _jh.BtnTuichuJH();
            StandIn.Frame();
            // Leaving shows the map again, clears IsInJianghu and empties the log.
            Assert.Equal((true, false, 0), (_jh.MapOB.activeSelf, LinS.IsInJianghu, JianghuScene.Log(_jh).Count));

            // 服务器不认识此人：数据出错
            _jh.JieshouEnterDidian(new RenD { ZKey = "Nobody" });
            Assert.True(StandIn.RunUntil(() => Toasts().Contains("数据出错，建议重启游戏")));
            Assert.False(LinS.IsInJianghu);
        }

        [Fact]
        public void J37_TalkingLogsThePersonsLineAndADiscipleWhoActedIsRefused()
        {
            Open();
            JianghuScene.Enter(_jh, "Yangzhou", RenFun.PlayerD);
            JianghuScene.Ren(_jh, "店小二").BtnMe();
            // A plain person has the skills label hidden.
            Assert.Equal(("店小二", "普通百姓", false), (_jh.RenJiaohuName.text, _jh.RenJiaohuShenfen.text, _jh.RenJiaohuSkills.gameObject.activeSelf));
            JianghuScene.Tap(_jh, "对话");
            Assert.Equal(("店小二说：客官里面请，小店酒菜齐全。", false), (JianghuScene.Log(_jh).Last(), _jh.RenJiaohuOB.activeSelf));

            // 势力掌门：身份、所需与现有好感、武功；万震山不发任务也不给宝物
            Walk("Yangzhou", "客栈");
            JianghuScene.Ren(_jh, "万震山").BtnMe();
            StandIn.Frame();
            // The favour needed is 300 and the current favour is 10.
            Assert.Equal(("万震山", "龙门客栈", "300", "10"), (_jh.RenJiaohuName.text, _jh.RenJiaohuShenfen.text, _jh.RenJiaohuHaoganI.text, _jh.RenJiaohuHaoganINow.text));
            Assert.Equal("吐纳功、草上飞、青锋剑法、弹腿", _jh.RenJiaohuSkills.text);
            // Empty-label buttons are filtered out, leaving only the two actions this person
            // offers.
            Assert.Equal(new[] { "对话", "请教" }, JianghuScene.Kids<TempJHRenJiaohuOne>(_jh.RenJHParentTS)
                .Select(b => b.GetComponentInChildren<Text>().text).Where(t => t.Length > 0));
            JianghuScene.Tap(_jh, "对话");
            Assert.Equal("万震山说道：阁下来龙门客栈，有何贵干？", JianghuScene.Log(_jh).Last());

            // 日志只留最近 30 行
            for (int i = 0; i < 30; i++)
            {
                // Thirty more talk lines push the log past its cap.
                _jh.JieshouRenJiaohuBtn(EnumJHRenGN.Duihua);
            }
            StandIn.Frame();
            // The log holds 30 lines; the oldest one kept is the first of the 30 new talk lines,
            // so it equals the talk line.
            Assert.Equal((30, "万震山说道：阁下来龙门客栈，有何贵干？"), (JianghuScene.Log(_jh).Count, JianghuScene.Log(_jh)[0]));

            // 今日已行动：什么都不做
            LinS.HaveXingdongL.Add("Player");
            int n = JianghuScene.Log(_jh).Count;
            Jiaohu("万震山", "对话");
            Assert.Equal((n, true), (JianghuScene.Log(_jh).Count, Toasts().Contains("该弟子今日已经完成行动")));
        }

        [Fact]
        public void J38_AGiftRaisesTheSectsFavourOncePerEntry()
        {
            Open(a => a.Haogan[(int)EnumNPCMenpai.Wudang] = 30);
            JianghuScene.Enter(_jh, "Wudangshan", RenFun.PlayerD);
            Walk("Wudangshan", "紫霄宫");
            // At MenpaiLevel 0 the gift panel stays closed, and the toast says level 1 is needed.
            LinS.MenpaiLevel = 0;
            Jiaohu("袁虚宇", "送礼");
            Assert.Equal((false, true), (_jh.SongliOB.activeSelf, Toasts().Contains("此门派需要1声望等级，才能进行交互")));
            LinS.MenpaiLevel = 1;
            Jiaohu("袁虚宇", "送礼");
            // The panel shows the favour of 30 set by Open.
            Assert.Equal((true, "30"), (_jh.SongliOB.activeSelf, _jh.TNowHaoganI.text));

            // 好感不在此礼的区间、铜钱不够：不送
            _jh.BtnJHSongli(1);
            _jh.BtnJHSongli(4);
            LinS.Tongqian = 100;
            _jh.BtnJHSongli(2);
            Assert.Equal(new[] { "以两派之间的关系，选这个礼物似乎已不合适", "门派的铜钱储量不足了" }, Toasts().Distinct().Where(t => !t.StartsWith("此门派")));
            LinS.Tongqian = 1000;

            // Gift 2 with 1000 copper costs 300 and adds 10: favour goes from 30 to 40 and copper
            // from 1000 to 700, both locally and on the account.
            _jh.BtnJHSongli(2);
            Assert.True(StandIn.RunUntil(() => LinS.HaveXingdongL.Contains("Player")));
            Assert.Equal((40, 40, 700, 700, false), (LinS.HaoganDic[EnumNPCMenpai.Wudang], _acc.Haogan[(int)EnumNPCMenpai.Wudang], LinS.Tongqian, _acc.Tongqian, _jh.SongliOB.activeSelf));
            Assert.Equal("袁虚宇说道：贵派的心意收到了，望我们有更多的发展。(好感增加10点)", JianghuScene.Log(_jh).Last());

            // 每次进入只送一次；2.2 秒后回到地图
            _jh.BtnJHSongli(2);
            StandIn.Frames(70);
            Assert.Equal((700, true), (_acc.Tongqian, _jh.MapOB.activeSelf));
        }

        [Fact]
        public void J39_ASectGivesItsTreasureOnceToAFriendlyRighteousSect()
        {
            Open();
            JianghuScene.Enter(_jh, "Yangzhou", RenFun.PlayerD);
            Walk("Yangzhou", "客栈");
            Jiaohu("张天啸", "宝物");
            // At the starting alignment the treasure is refused.
            Assert.Equal("青云门中人行事不够光明磊落，还是作罢。", Duihua());
            // Alignment is set to 500 both locally and on the account.
            LinS.MenpaiShane = _acc.MenpaiShane = 500;
            Jiaohu("张天啸", "宝物");
            // The second refusal comes from low favour; no sect is recorded in Yaobaowu.
            Assert.Equal("青云门与我门素来交往淡薄，还是请回吧。", Duihua());
            StandIn.Frames(10);
            Assert.Empty(_acc.Yaobaowu);

            // Favour 400 with the sect, both locally and on the account, unlocks the gift.
            LinS.HaoganDic[EnumNPCMenpai.Youjian] = _acc.Haogan[(int)EnumNPCMenpai.Youjian] = 400;
            int n = LinS.EquipList.Count;
            Jiaohu("张天啸", "宝物");
            Duihua();
            Assert.True(StandIn.RunUntil(() => _smf.OnJiesuan.JiesuanOB.activeSelf));
            // One equip is added, its key matches the account's last equip, and the result sheet
            // gives the reason.
            Assert.Equal((n + 1, _acc.Equips.Last().Key, "由于两派素来交好，有间客栈赠予了此宝物"), (LinS.EquipList.Count, LinS.EquipList.Last().ZKey, _smf.OnJiesuan.TDescription.text));
            Assert.Equal(new[] { "Youjian" }, _acc.Yaobaowu);
            // Receiving the treasure does not record the unit as having acted.
            Assert.DoesNotContain("Player", _acc.Xingdong);

            Jiaohu("张天啸", "宝物");
            // A second request shows a toast and opens no dialogue.
            Assert.Equal((false, true), (_smf.OnDuihua.gameObject.activeSelf, Toasts().Contains("每个门派只能索要宝物一次")));
        }

        [Fact]
        public void J40_AFactionTaskLeadsToItsFightAtTheTaskPoint()
        {
            Open();
            JianghuScene.Enter(_jh, "Yangzhou", RenFun.PlayerD);
            Walk("Yangzhou", "客栈");
            Jiaohu("张天啸", "任务");
            // Accepting sets ShiliTask and shows the task point's name.
            Assert.Equal((EnumNPCMenpai.Youjian, true, "城郊破庙"), (LinS.ShiliTask, _jh.ShiliDianOB.activeSelf, _jh.TShiliDian.text));
            Duihua();
            Jiaohu("张天啸", "任务");
            Assert.Contains("你已经领取了任务", Toasts());

            // Walking onto the road marked as the task node starts the fight: the player alone
            // against four, with GuaiHPBi at 0.5.
            Walk("Yangzhou", "城郊破庙");
            FightInfo fi = LinS.FightInfo;
            Assert.Equal((EnumFightType.ShiliTask, 1, 0.5f), (fi.FightType, fi.PList.Count, fi.GuaiHPBi));
            Assert.Same(RenFun.PlayerD, fi.PList[0]);
            Assert.Equal(new[] { "WRenchuz", "WXiaohunh", "WMkebs", "WTlz" }, Keys(fi.DList));
            Jieshu(true);
            // The win clears ShiliTask and leaves favour 20, copper 1300 and sect EXP 100.
            Assert.Equal((EnumNPCMenpai.None, 20, 1300, 100), (LinS.ShiliTask, LinS.HaoganDic[EnumNPCMenpai.Youjian], LinS.Tongqian, LinS.MenpaiEXP));

            // 邪派不接有间客栈的任务
            LinS.MenpaiShane = -1;
            Walk("Yangzhou", "客栈");
            Jiaohu("张天啸", "任务");
            Assert.Equal((EnumNPCMenpai.None, true), (LinS.ShiliTask, Toasts().Contains("有间客栈任务是不会发给邪派人士的")));
        }

        [Fact]
        public void J41_SparNeedsAlignmentAndFavourThenFightsOneOnOne()
        {
            Open();
            JianghuScene.Enter(_jh, "Wudangshan", RenFun.PlayerD);
            Walk("Wudangshan", "紫霄宫");
            Jiaohu("袁虚宇", "请教");
            // Wudang refuses a spar at the starting alignment.
            Assert.Equal("青云门中人行事不够光明磊落，还是作罢。", Duihua());
            _jh.BtnTuichuJH();
            JianghuScene.Enter(_jh, "Yangzhou", RenFun.PlayerD);
            Walk("Yangzhou", "客栈");
            Jiaohu("万震山", "请教");
            // The other sect refuses on the opposite alignment check.
            Assert.Equal("青云门中人行事婆婆妈妈，不够心狠手辣！", Duihua());
            Jiaohu("向游", "请教");
            // This person passes the alignment check but refuses on favour, and no fight starts.
            Assert.Equal("青云门与我门素来交往淡薄，赐教二字休要再提。", Duihua());
            Assert.False(LinS.IsInFight);

            // Favour 100 is set only locally, and that is enough for the spar.
            LinS.HaoganDic[EnumNPCMenpai.Youjian] = 100;
            Jiaohu("向游", "请教");
            Duihua();
            // A one-on-one fight: the player alone against the person asked.
            Assert.Equal((EnumFightType.Qingjiao, "Player", "YXiangyou"), (LinS.FightInfo.FightType, LinS.FightInfo.PList.Single().ZKey, LinS.FightInfo.DList.Single().ZKey));
            Jieshu(true);
            Assert.Contains("Player", LinS.HaveXingdongL);
            Item canye = _acc.Cangjingge.Last();
            // The reward is a Cangjingge entry with count 1, and its key matches the account's
            // last entry.
            Assert.Equal((canye.Key, 1), (LinS.CangjinggeList.Last().Data.ZKey, LinS.CangjinggeList.Last().Count));
        }

        [Fact]
        public void J41_RaidAndChallengeFightTheSectsLineUps()
        {
            Open();
            JianghuScene.Enter(_jh, "Wudangshan", RenFun.PlayerD);
            Walk("Wudangshan", "紫霄宫");
            Jiaohu("袁虚宇", "掠夺");
            Duihua();
            FightInfo fi = LinS.FightInfo;
            // The raid fight records the Wudang person, and the player leads the party.
            Assert.Equal((EnumFightType.Lueduo, EnumNPCMenpai.Wudang), (fi.FightType, fi.JHRenD.Menpai));
            Assert.Same(RenFun.PlayerD, fi.PList[0]);
            Assert.Equal(new[] { "YZhangsongx", "YWudangdz", "YYangyao" }, Keys(fi.DList));
            Jieshu(true);
            // Winning the raid drops Wudang favour to 0, copper to 1200, and the player's EXP to
            // the account leader's value.
            Assert.Equal((0, 1200, _acc.Leader.Exp), (LinS.HaoganDic[EnumNPCMenpai.Wudang], LinS.Tongqian, RenFun.PlayerD.EXP));

            // 下一回合：再去踢馆，败了不得残页
            _smf.OnJiesuan.BtnCloseJiesuan();
            // Clearing both the local and the account action records lets the same unit act in the
            // next round.
            LinS.HaveXingdongL.Clear();
            _acc.Xingdong.Clear();
            int n = _acc.Cangjingge.Count;
            Walk("Wudangshan", "紫霄宫");
            Jiaohu("袁虚宇", "踢馆");
            Duihua();
            Assert.Equal(EnumFightType.Tiguan, LinS.FightInfo.FightType);
            // The challenge line-up is five, with the person asked at the head.
            Assert.Equal(new[] { "OYuanxuy", "YZhangsongx", "YWudangdz", "YYangyao", "WDaotong" }, Keys(LinS.FightInfo.DList));
            Jieshu(false);
            // The loss leaves favour at 0, adds no Cangjingge entry, and still records the unit as
            // having acted.
            Assert.Equal((0, n, true), (LinS.HaoganDic[EnumNPCMenpai.Wudang], _acc.Cangjingge.Count, LinS.HaveXingdongL.Contains("Player")));
        }
    }
}
