/*
 * Runs the world-map scene. Picking a place fills a detail panel from the local SQLite "MapWhere"
 * table. Entering a place sends a server request, and a successful reply swaps in that place's
 * chat content. Clicking a person fills an interaction panel and builds one button per allowed
 * action. An action then adds a chat line, shows a notice, starts a SceneManagerFun dialogue,
 * opens the gift panel or the XYX screen, or fills LinS.FightInfo and calls EnterFight. State is
 * shared through static LinS fields and through _nowJHRenD/_nowRenD, which JieshouRenBtn sets and
 * the later dialogue-completion and gift handlers read, so those handlers depend on a person
 * having been clicked first.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Mono.Data.Sqlite; 
using ProtoBuf;

namespace EvlaVia {
    /// <summary>
    /// 江湖
    /// </summary>
    public class Jianghu : MonoBehaviour {
        /// <summary>
        /// Scene manager looked up by object name in Awake; every scene change, notice, dialogue
        /// and fight start in this class goes through it.
        /// </summary>
        private SceneManagerFun SMF;
        /// <summary>
        /// Place key stored by JieshouShowToWhere and read by OnEnterJHCB, which looks for a child
        /// of JHContentParentTS with exactly this name, so the place key and the content object's
        /// name must match.
        /// </summary>
        private string _nowDidian = string.Empty; //现在的地点
        /// <summary>
        /// Chat line objects in creation order; AddJHChatOne destroys the oldest once more than 30
        /// are held.
        /// </summary>
        private List<GameObject> _DCList = new List<GameObject>();

        /// <summary>
        /// Objects that Kaiguan switches on or off together.
        /// </summary>
        public List<GameObject> KaiguanList;
        public GameObject FanhuiSYOB; //返回首页OB
        public GameObject MapOB; //地图OB
        
        public GameObject PanelToWhereOB; //地图层
        public Text TToWDescription; //地点描述文本
        public Text TToWName; //地点名称
        public Text TToWShengwang; //声望
        public Text TToWShop; //商店
        public Text TToWMenpai; //门派
        public Text TToWShili; //势力
        public Text TToWZhuxian; //主线
        public Text TToWLianji; //连击
        public Text TToFBPilao; //疲劳度

        public GameObject PanelJHOB; //江湖层
        public ScrollRect JHSV; //江湖上端的滚动窗口
        public Transform JHContentParentTS; //放江湖对话列表OB的父节点

        [HideInInspector]
        public OnJHContent OnJHContent; //放在子节点上，更换content
        public Text TDiDianName; //底下的所在地点
        public Text TDescription; //地点描述
        public Transform DownRenParentTS; //放置底下的任务物品按钮
        public GameObject TempJHRenBtnOB; //人物按钮
        public Transform DCParentTS; //日常列表在这里滚动
        public GameObject TempJHChatOne; //点击某人显示的对话
        public ScrollRect DCScrollRect;

        [Header("===交互===")]
        public GameObject RenJiaohuOB; //与某人交互
        public Transform RenJHParentTS; //交互按钮父节点
        public GameObject TempRenJiaohuOne; //与某人交互的模板
        public Text RenJiaohuName; //交互人名称
        public Text RenJiaohuDes; //交互人描述
        public Text RenJiaohuShenfen; //交互人身份
        public Text RenJiaohuHaoganI; //交互人好感
        public Text RenJiaohuHaoganINow;//交互人好感
        public Text RenJiaohuLevel; //等级
        public Text RenJiaohuSkills; //已掌握武功

        public Text TNowHaoganI; //与某个门派送礼的现在好感
        public GameObject ShiliDianOB; //显示势力点OB
        public Text TShiliDian; //势力任务点文本
        
        [HideInInspector]
        public GameObject _nowRenOB; //现在注视的人
        public GameObject SongliOB; //送礼层
        /// <summary>
        /// Starts as an empty JHRenD rather than null and is replaced on every person click;
        /// interaction branches read its Shenfen, Menpai, HaoganI, Gongneng, ZKey and ZhuxianZKey.
        /// </summary>
        private JHRenD _nowJHRenD = new JHRenD(); //与哪个JHRen交互
        /// <summary>
        /// RenD paired with _nowJHRenD; supplies name, portrait key, boss flag and stats for
        /// dialogues and fights.
        /// </summary>
        private RenD _nowRenD = new RenD(); //与哪个人交互
        /// <summary>
        /// Gift type 1 to 4, stored by BtnJHSongli just before the request so that OnJHSongliCB can
        /// pick the matching thank-you line.
        /// </summary>
        private int _songliI = 0; //送礼类型，1，2，3，4
        /// <summary>
        /// Set true after a successful gift and reset to false on each successful entry into a
        /// place, so only one gift goes through per visit.
        /// </summary>
        private bool _isHaveSL = false; //是否已经送礼过

        void Awake() {
            // Requires a scene object named "SceneManagerFun" that carries the component; the
            // instance is then handed back to it through SMF.Jianghu.
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            SMF.Jianghu = this;
        }

        public void BtnFanhuiSY() {
            AudioController.Play("Button2");

            // Leaves this scene for "Main" without changing any LinS state.
            SMF.LoadScene("Main");
        }

        void OnEnable() {
            //当天背景音乐
            if (!AudioController.IsPlaying("BG2") && !AudioController.IsPlaying("BG3") && !AudioController.IsPlaying("BG4")) {
                // Picks a track by weighted roll: up to 40 gives BG2 (about 40%), up to 70 gives
                // BG3 (about 30%), and the rest gives BG4. For example, a roll of 55.3 fails the
                // first test and passes the second, so BG3 plays.
                float jRandom = UnityEngine.Random.Range(0.00f, 100.00f);
                if (jRandom <= 40.00f) {
                    AudioController.PlayMusic("BG2", 1f);
                } else if (jRandom <= 70.00f) {
                    AudioController.PlayMusic("BG3", 1f);
                } else {
                    AudioController.PlayMusic("BG4", 1f);
                }
            }
                            
            // Each time the object is enabled, the view resets to the bare map with every panel
            // closed and the back-to-home button shown.
            MapOB.SetActive(true);
            PanelToWhereOB.SetActive(false);
            PanelJHOB.SetActive(false);

            RenJiaohuOB.SetActive(false);
            SongliOB.SetActive(false);

            FanhuiSYOB.SetActive(true);

            // Hides the faction-task marker but leaves LinS.ShiliTask unchanged.
            ShiliDianOB.SetActive(false);
        }

        /// <summary>
        /// 开关江湖中的物体
        /// </summary>
        /// <param name="CoIsKai"></param>
        public void Kaiguan(bool CoIsKai) {
            // Applies one active state to every listed object; an empty list changes nothing.
            for (int ii = 0; ii < KaiguanList.Count; ii++) {
                KaiguanList[ii].SetActive(CoIsKai);
            }
        }

        /// <summary>
        /// 返回江湖首页
        /// </summary>
        public void FanhuiJianghuShouye() {
            // Restores the map layout like OnEnable but leaves SongliOB and the music alone;
            // IESongliOK also calls this after a gift.
            MapOB.SetActive(true);
            PanelToWhereOB.SetActive(false);
            PanelJHOB.SetActive(false);

            RenJiaohuOB.SetActive(false);

            FanhuiSYOB.SetActive(true);

            //更改状态
            LinS.IsInJianghu = false;
            LinS.ShiliTask = EnumNPCMenpai.None;
            // Clears the chat lines under DCParentTS so the next place starts with an empty log.
            ZFun.GO.ClearZiOB(DCParentTS);
        }

        /// <summary>
        /// 离开江湖
        /// </summary>
        public void BtnTuichuJH() {
            // Exit button: plays the click sound, then does the same reset as FanhuiJianghuShouye.
            AudioController.Play("Button2");

            FanhuiJianghuShouye();
        }

        /// <summary>
        /// 传入地点类，展示某地信息
        /// </summary>
        /// <param name="CoWhere"></param>
        public void JieshouShowToWhere(string CoWhere) {
            // Opens the panel before querying, so the panel shows even if a query returns nothing
            // useful.
            PanelToWhereOB.SetActive(true);

            SQLiteHelper sqliteHelper = new SQLiteHelper();
            // Each text column is read once to test it against "None" and read again to display
            // it; a "None" result shows "无" instead.
            if (sqliteHelper.QueryString("MapWhere", "Name", CoWhere) != "None") {
                TToWName.text = sqliteHelper.QueryString("MapWhere", "Name", CoWhere);
            } else {
                TToWName.text = "无";
            }
            if (sqliteHelper.QueryString("MapWhere", "Description", CoWhere) != "None") {
                TToWDescription.text = sqliteHelper.QueryString("MapWhere", "Description", CoWhere);
            } else {
                TToWDescription.text = "无";
            }

            if (sqliteHelper.QueryString("MapWhere", "Jiaoyi", CoWhere) != "None") {
                TToWShop.text = sqliteHelper.QueryString("MapWhere", "Jiaoyi", CoWhere);
            } else {
                TToWShop.text = "无";
            }
            if (sqliteHelper.QueryString("MapWhere", "Menpai", CoWhere) != "None") {
                TToWMenpai.text = sqliteHelper.QueryString("MapWhere", "Menpai", CoWhere);
            } else {
                TToWMenpai.text = "无";
            }
            if (sqliteHelper.QueryString("MapWhere", "Shili", CoWhere) != "None") {
                TToWShili.text = sqliteHelper.QueryString("MapWhere", "Shili", CoWhere);
            } else {
                TToWShili.text = "无";
            }
            if (sqliteHelper.QueryString("MapWhere", "Zhuxian", CoWhere) != "None") {
                TToWZhuxian.text = sqliteHelper.QueryString("MapWhere", "Zhuxian", CoWhere);
            } else {
                TToWZhuxian.text = "无";
            }
            if (sqliteHelper.QueryString("MapWhere", "Lianji", CoWhere) != "None") {
                TToWLianji.text = sqliteHelper.QueryString("MapWhere", "Lianji", CoWhere);
            } else {
                TToWLianji.text = "无";
            }

            // Shengwang is read as an integer and shown without the "None" fallback used for the
            // text columns.
            TToWShengwang.text = sqliteHelper.QueryInt("MapWhere", "Shengwang", CoWhere).ToString();

            // Closes the helper's connection once all eight columns have been read.
            sqliteHelper.SQLiteClose();

            // Stored last; OnEnterJHCB uses it to choose which content child to show.
            _nowDidian = CoWhere;
        }

        /// <summary>
        /// 进入地点
        /// </summary>
        public void BtnEnterDidian() {
            AudioController.Play("Button1");

            // Tags the disciple chooser request with "EnterJHDidian" before
            // SMF.ShowChooseDizi(true) opens it; JieshouEnterDidian is the method here that
            // accepts a chosen RenD for entering.
            LinS.DiziToString = "EnterJHDidian";

            SMF.ShowChooseDizi(true);
        }

        public void JieshouEnterDidian(RenD CoD) {
            // The disciple is stored before the server answers, so later gift, Touxue, Qingjiao
            // and Jisha actions use this RenD.
            LinS.InJHDiziD = CoD;

            ActionParam param = new ActionParam();
            param["RenZKey"] = CoD.ZKey;
            // Request 1035 carries only the disciple's ZKey; the reply is handled by OnEnterJHCB.
            Net.Instance.Send(1035, OnEnterJHCB, param);
        }
        private void OnEnterJHCB(ActionResult actionResult) {
            // A null result is ignored, leaving the map view unchanged.
            if (actionResult != null) {
                // repeatLogin and UnLogin both send the player back to the "Denglu" scene;
                // PanDuanShiBai and BuZu show a system notice; any other code does nothing.
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin) {
                    //数据库验证出错，强制退出
                    SMF.LoadScene("Denglu");
                } else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai) {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                    return;
                } else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu) {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                    return;
                } else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success) {
                    // Fatigue comes from the server reply and is also shown in TToFBPilao below.
                    LinS.FBPilaoI = actionResult.Get<int>("FBPilaoI");

                    //和日常聊天相关
                    LinS.IsInJianghu = true;

                    //展示页面
                    MapOB.SetActive(false);
                    PanelToWhereOB.SetActive(false);
                    PanelJHOB.SetActive(true);

                    FanhuiSYOB.SetActive(false);
                    ShiliDianOB.SetActive(false);
                    TToFBPilao.text = LinS.FBPilaoI.ToString();

                    //把其他显示的Content关掉，打开自己的Content
                    for (int ii = 0; ii < JHContentParentTS.childCount; ii++) {
                        if (JHContentParentTS.GetChild(ii).gameObject.activeSelf) {
                            JHContentParentTS.GetChild(ii).gameObject.SetActive(false);
                        }
                    }
                    // Looks up the content child whose name equals the stored place key, turns it
                    // on and points the ScrollRect at its RectTransform so scrolling moves this
                    // place's content.
                    Transform ffTS = JHContentParentTS.Find(_nowDidian);
                    ffTS.gameObject.SetActive(true);
                    JHSV.content = ffTS.GetComponent<RectTransform>();

                    // A new visit re-allows one gift.
                    _isHaveSL = false;
                } 
            }
        }
        /// <summary>
        /// 刷新疲劳度显示
        /// </summary>
        public void RefreshFBPilao() {
            // Re-reads LinS.FBPilaoI; it is meant for callers that change fatigue outside the
            // entry reply.
            TToFBPilao.text = LinS.FBPilaoI.ToString();
        }

        public void BtnCloseToWhere() {
            AudioController.Play("Button1");

            PanelToWhereOB.SetActive(false);
        }
        /// <summary>
        /// 展示某个地点信息
        /// </summary>
        /// <param name="CoName"></param>
        /// <param name="CoDes"></param>
        /// <param name="CoRenSL"></param>
        public void ShowDidianInfo(string CoName, string CoDes, List<string> CoRenSL) {
            TDiDianName.text = CoName;
            TDescription.text = CoDes;
            // Clears the previous place's person buttons before building new ones; an empty
            // CoRenSL leaves no buttons.
            ZFun.GO.ClearZiOB(DownRenParentTS);

            //按钮，显示几个
            for (int ii = 0; ii < CoRenSL.Count; ii++) {
                // One button per string, in list order; each string is handed to OnJHRen.ZInit,
                // which sets that button up.
                GameObject ooOB = GameObject.Instantiate(TempJHRenBtnOB, DownRenParentTS);
                ooOB.SetActive(true);
                ooOB.GetComponent<OnJHRen>().ZInit(CoRenSL[ii]);
            }
        }

        /// <summary>
        /// 通知触发势力任务
        /// </summary>
        public void JieshouShiliTaskChufa() {
            // Does nothing unless a task was accepted through the Task interaction, which sets
            // LinS.ShiliTask.
            if (LinS.ShiliTask == EnumNPCMenpai.None) {
                return;
            }

            // Replaces any earlier FightInfo; the player's RenD comes first in PList, followed by
            // the deployed disciples in list order.
            LinS.FightInfo = new FightInfo();
            LinS.FightInfo.FightType = EnumFightType.ShiliTask;
            LinS.FightInfo.PList.Add(RenFun.PlayerD);
            foreach (RenD te in LinS.ChuzhanDiziList) {
                LinS.FightInfo.PList.Add(te);
            }

            // Enemy lineups depend on the faction that gave the task; a key that appears twice is
            // passed to SCShiliTaskRenD twice, giving two enemies. For example, Duanjia adds five
            // enemies from three keys.
            switch (LinS.ShiliTask) {
                case EnumNPCMenpai.Youjian:
                    //安排怪物角色
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("WRenchuz"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("WXiaohunh"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("WMkebs"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("WTlz"));
                    // Only the Youjian lineup sets GuaiHPBi (0.5); the other factions leave
                    // FightInfo's own value in place.
                    LinS.FightInfo.GuaiHPBi = 0.5f;
                    break;
                case EnumNPCMenpai.Longmen:
                    //安排怪物角色
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("WDaotong"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("WXibao"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("WHuitu"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("WLeimeng"));
                    break;
                case EnumNPCMenpai.Qingcheng:
                    //安排怪物角色
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("GQianzil"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("GBoduoy"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("GHanxiaoy"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("GWanyanp"));
                    break;
                case EnumNPCMenpai.Duanjia:
                    //安排怪物角色
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("CDuobao"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("CDuobao"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("CDuoha"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("CDuoha"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("CMokeci"));
                    break;
                case EnumNPCMenpai.Taohua:
                    //安排怪物角色
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("YLieduohen"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("YZhaosan"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("YZhangsi"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("YChouying"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("YHaizeiSL"));
                    break;
                case EnumNPCMenpai.Baituo:
                    //安排怪物角色
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("YZhangyw"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("YTiezhangdz"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("YWudangdz"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("YWudangdz"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("YQuanzhendz"));
                    break;
                case EnumNPCMenpai.Xiangyang:
                    //安排怪物角色
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("PMenguJL"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("PMenguB"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("PMenguB"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("PMenguXF"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCShiliTaskRenD("PMenguXF"));
                    break;
            }

            // The fight starts from the FightInfo built above; the task itself stays in
            // LinS.ShiliTask.
            SMF.EnterFight();
        }

        /// <summary>
        /// 在此党会显示人物的对话
        /// </summary>
        /// <param name="CoS"></param>
        /// <param name="CoColor"></param>
        public void AddJHChatOne(string CoS, EnumTYColor CoColor = EnumTYColor.Luehei) {
            // Clones the chat template under the daily chat parent and colours it through
            // ZFun.GetTYColor, with Luehei as the default.
            GameObject ooOB = GameObject.Instantiate(TempJHChatOne, DCParentTS);
            ooOB.SetActive(true);
            ooOB.GetComponent<Text>().text = CoS;
            ooOB.GetComponent<Text>().color = ZFun.GO.GetTYColor(CoColor);

            _DCList.Add(ooOB);
            // Keeps at most 30 lines: adding a 31st destroys and removes the oldest, so the count
            // returns to 30.
            if (_DCList.Count > 30) {
                Destroy(_DCList[0]);
                _DCList.RemoveAt(0);
            }

            // Forces a layout pass so the new line's height is counted; setting the vertical
            // position to 0 then scrolls to the bottom, where the newest line is.
            Canvas.ForceUpdateCanvases();
            DCScrollRect.verticalNormalizedPosition = 0;
        }

        /// <summary>
        /// 点击人物按钮
        /// </summary>
        /// <param name="CoJHD"></param>
        /// <param name="CoD"></param>
        public void JieshouRenBtn(JHRenD CoJHD, RenD CoD) {
            // Stores both records for later handlers; clicking another person overwrites them.
            _nowJHRenD = CoJHD;
            _nowRenD = CoD;

            // Closes any open gift panel so it cannot act on the newly chosen person.
            SongliOB.SetActive(false);
            RenJiaohuOB.SetActive(true);
            // Putong entries use the JHRenD's own PTName and PTDes and show the level; other
            // identities use the RenD's Name and Description and hide the level.
            if (_nowJHRenD.Shenfen == EnumJHShenfen.Putong) {
                RenJiaohuName.text = CoJHD.PTName;
                RenJiaohuDes.text = CoJHD.PTDes;
                RenJiaohuLevel.gameObject.SetActive(true);
                RenJiaohuLevel.text = CoD.Level.ToString();
            } else {
                RenJiaohuName.text = CoD.Name;
                RenJiaohuDes.text = CoD.Description;
                RenJiaohuLevel.gameObject.SetActive(false);
            }
            // Hidden first, then turned back on only for the four faction-linked identities. Those
            // show the person's HaoganI beside the player faction's current favor; LinS.HaoganDic
            // must hold an entry for that Menpai, or the indexer throws.
            RenJiaohuHaoganI.gameObject.SetActive(false);
            switch (CoJHD.Shenfen) {
                case EnumJHShenfen.MPDizi:
                    RenJiaohuShenfen.text = ZFun.GO.GetMenpaiName(CoJHD.Menpai) + " 弟子";
                    RenJiaohuHaoganI.gameObject.SetActive(true);
                    RenJiaohuHaoganI.text = CoJHD.HaoganI.ToString();
                    RenJiaohuHaoganINow.text = LinS.HaoganDic[CoJHD.Menpai].ToString();
                    break;
                case EnumJHShenfen.MPZhangmen:
                    RenJiaohuShenfen.text = ZFun.GO.GetMenpaiName(CoJHD.Menpai) + " 掌门";
                    RenJiaohuHaoganI.gameObject.SetActive(true);
                    RenJiaohuHaoganI.text = CoJHD.HaoganI.ToString();
                    RenJiaohuHaoganINow.text = LinS.HaoganDic[CoJHD.Menpai].ToString();
                    break;
                case EnumJHShenfen.Putong:
                    RenJiaohuShenfen.text = "普通百姓";
                    RenJiaohuHaoganI.gameObject.SetActive(false);
                    break;
                case EnumJHShenfen.SLDizi:
                    RenJiaohuShenfen.text = ZFun.GO.GetMenpaiName(CoJHD.Menpai);
                    RenJiaohuHaoganI.gameObject.SetActive(true);
                    RenJiaohuHaoganI.text = CoJHD.HaoganI.ToString();
                    RenJiaohuHaoganINow.text = LinS.HaoganDic[CoJHD.Menpai].ToString();
                    break;
                case EnumJHShenfen.SLZhangmen:
                    RenJiaohuShenfen.text = ZFun.GO.GetMenpaiName(CoJHD.Menpai);
                    RenJiaohuHaoganI.gameObject.SetActive(true);
                    RenJiaohuHaoganI.text = CoJHD.HaoganI.ToString();
                    RenJiaohuHaoganINow.text = LinS.HaoganDic[CoJHD.Menpai].ToString();
                    break;
                case EnumJHShenfen.YeBoss:
                    RenJiaohuShenfen.text = "贼头匪首";
                    break;
                case EnumJHShenfen.Yeguai:
                    RenJiaohuShenfen.text = "江湖草莽";
                    break;
                case EnumJHShenfen.ZhuxianRen:
                    RenJiaohuShenfen.text = "任务";
                    break;
            }

            // Skill names are joined with "、" and no trailing separator: three skills A, B, C give
            // "A、B、C", and an empty list shows the "此人物未习得武功" message. Putong entries hide the
            // skills text.
            if (_nowJHRenD.Shenfen != EnumJHShenfen.Putong) {
                RenJiaohuSkills.gameObject.SetActive(true);
                string aaS = string.Empty;
                if (CoD.SkillList.Count <= 0) {
                    aaS = "此人物未习得武功";
                } else {
                    for (int ii = 0; ii < CoD.SkillList.Count; ii++) {
                        aaS += CoD.SkillList[ii].Name;
                        if (ii < CoD.SkillList.Count - 1) {
                            aaS += "、";
                        }
                    }
                }
                RenJiaohuSkills.text = aaS;
            } else {
                RenJiaohuSkills.gameObject.SetActive(false);
            }

            // Rebuilds the action buttons from Gongneng, skipping None entries, skipping Task and
            // YaoBaowu for the "GWanzhens" key, and skipping Touxue for Dagong persons.
            ZFun.GO.ClearZiOB(RenJHParentTS);
            for (int ii = 0; ii < _nowJHRenD.Gongneng.Count; ii++) {
                if (_nowJHRenD.Gongneng[ii] == EnumJHRenGN.None) {
                    continue;
                }
                if (_nowJHRenD.Gongneng[ii] == EnumJHRenGN.Task && _nowJHRenD.ZKey == "GWanzhens") {
                    continue;
                }
                if (_nowJHRenD.Gongneng[ii] == EnumJHRenGN.YaoBaowu && _nowJHRenD.ZKey == "GWanzhens") {
                    continue;
                }
                if (_nowJHRenD.Gongneng[ii] == EnumJHRenGN.Touxue && _nowJHRenD.Menpai == EnumNPCMenpai.Dagong) {
                    continue;
                }
                GameObject ooOB = GameObject.Instantiate(TempRenJiaohuOne, RenJHParentTS);
                ooOB.SetActive(true);
                ooOB.GetComponent<TempJHRenJiaohuOne>().ZInit(_nowJHRenD.Gongneng[ii]);
            }
        }

        /// <summary>
        /// 关闭交互按钮
        /// </summary>
        public void BtnCloseRenJiaohuPanel() {
            AudioController.Play("Button1");

            RenJiaohuOB.SetActive(false);
        }

        /// <summary>
        /// 收到交互的请求
        /// </summary>
        /// <param name="CoGN"></param>
        public void JieshouRenJiaohuBtn(EnumJHRenGN CoGN) {
            // The panel closes before any check, so even a refused action leaves it closed.
            RenJiaohuOB.SetActive(false);
            // Every action except Jisha is refused once ZFun.IsDiziXingdong reports that the
            // current disciple has already acted; Jisha is limited by fatigue instead.
            if (CoGN != EnumJHRenGN.Jisha && ZFun.GO.IsDiziXingdong(LinS.InJHDiziD)) {
                SMF.ShowTishi("该弟子今日已经完成行动", EnumTishiType.Xitong);
                return;
            }

            // Filled only by the Duihua branch.
            string aaS = string.Empty; //结果交互的话

            // Cleared on every action so that only the Jisha branch leaves it true.
            LinS.IsJishaFight = false;
            switch (CoGN) {
                case EnumJHRenGN.Duihua:
                    if (_nowJHRenD.Shenfen == EnumJHShenfen.Putong) {
                        aaS = _nowJHRenD.PTName + "说：" + _nowJHRenD.DuihuaS;
                    } else {
                        aaS = _nowRenD.Name + "说道：" + _nowJHRenD.DuihuaS;
                    }
                    AddJHChatOne(aaS);
                    break;
                case EnumJHRenGN.Qingjiao:
                    bool IsCanFight = true;
                    // For factions where NeedShane returns 1, the required MenpaiShane rises with
                    // the person's HaoganI: 600 or more needs 700, 400 or more needs 400, 200 or
                    // more needs 200, otherwise 0. For example, HaoganI 450 needs 400, so
                    // MenpaiShane 350 triggers the "JHDiShane" dialogue and no challenge.
                    if (ZFun.GO.NeedShane(_nowJHRenD.Menpai) == 1) {
                        //需要善
                        int jShane = 0;
                        if (_nowJHRenD.HaoganI >= 600) {
                            jShane = 700;
                        } else if (_nowJHRenD.HaoganI >= 400) {
                            jShane = 400;
                        } else if (_nowJHRenD.HaoganI >= 200) {
                            jShane = 200;
                        } else {
                            jShane = 0;
                        }
                        if (LinS.MenpaiShane < jShane) {
                            SMF.StartDuihua("JHDiShane", _nowRenD.PICZKey, _nowRenD.Name, "None");
                            IsCanFight = false;
                        }
                    }
                    // The mirror case for NeedShane -1 uses negative limits: HaoganI 650 requires
                    // MenpaiShane at or below -700, so -500 triggers "JHGaoShane". When NeedShane
                    // returns another value, both gates are skipped.
                    if (ZFun.GO.NeedShane(_nowJHRenD.Menpai) == -1) {
                        //需要恶
                        int jShane = 0;
                        if(_nowJHRenD.HaoganI >= 600) {
                            jShane = -700;
                        } else if(_nowJHRenD.HaoganI >= 400) {
                            jShane = -400;
                        } else if(_nowJHRenD.HaoganI >= 200) {
                            jShane = -200;
                        } else {
                            jShane = 0;
                        }
                        if(LinS.MenpaiShane > jShane) {
                            SMF.StartDuihua("JHGaoShane", _nowRenD.PICZKey, _nowRenD.Name, "None");
                            IsCanFight = false;
                        }
                    }

                    if (IsCanFight) {
                        // The dialogue is chosen by comparing the faction's current favor with the
                        // person's HaoganI: strictly lower picks "QingjiaoDiHaogan", equal or
                        // higher picks "QingjiaoGaoHaogan". JieshouQingjiaoDuihuaOK is the method
                        // here that builds the Qingjiao fight.
                        if (LinS.HaoganDic[_nowJHRenD.Menpai] < _nowJHRenD.HaoganI) {
                            //对话，打符合条件
                            SMF.StartDuihua("QingjiaoDiHaogan", _nowRenD.PICZKey, _nowRenD.Name, LinS.InJHDiziD.PICZKey);
                        } else {
                            //对话，打好感太高
                            SMF.StartDuihua("QingjiaoGaoHaogan", _nowRenD.PICZKey, _nowRenD.Name, LinS.InJHDiziD.PICZKey);
                        }
                    }
                    break;
                case EnumJHRenGN.Songli:
                    // The gift panel needs the faction's interaction level from
                    // ZFun.GetJiaohuLevel; a lower MenpaiLevel gets a notice naming the needed
                    // level.
                    int jLevel = ZFun.GO.GetJiaohuLevel(_nowJHRenD.Menpai);
                    if (LinS.MenpaiLevel < jLevel) {
                        SMF.ShowTishi("此门派需要" + jLevel + "声望等级，才能进行交互", EnumTishiType.Xitong);
                        return;
                    }

                    //打开送礼页面
                    SongliOB.SetActive(true);
                    // Shows the current favor so the player can see which gift tier in BtnJHSongli
                    // will be accepted.
                    TNowHaoganI.text = LinS.HaoganDic[_nowJHRenD.Menpai].ToString();
                    break;
                case EnumJHRenGN.Touxue:
                    //打开虚月匣
                    LinS.XYXInfo = new XYXInfo();

                    LinS.XYXInfo.Type = EnumXYXType.Touxue;
                    LinS.XYXInfo.EnterRen = LinS.InJHDiziD;
                    LinS.XYXInfo.GuanxiRen = _nowRenD;
                    LinS.XYXInfo.GuanxiJHRen = _nowJHRenD;
                    SMF.EnterXYX(8);
                    break;
                case EnumJHRenGN.Lueduo:
                    // Only the dialogue starts here; JieshouLueduoDuihuaOK builds the matching
                    // fight.
                    SMF.StartDuihua("Lueduo", _nowRenD.PICZKey, _nowRenD.Name, "None");
                    break;
                case EnumJHRenGN.Tiguan:
                    // Only the dialogue starts here; JieshouTiguanDuihuaOK builds the matching
                    // fight.
                    SMF.StartDuihua("Tiguan", _nowRenD.PICZKey, _nowRenD.Name, "None");
                    break;
                case EnumJHRenGN.YaoBaowu:
                    // One treasure per faction: OnYaoBaowuCB adds the faction to HaveYaobaowuList
                    // after a successful reply.
                    if(LinS.HaveYaobaowuList.Contains(_nowJHRenD.Menpai)) {
                        SMF.ShowTishi("每个门派只能索要宝物一次", EnumTishiType.Xitong);
                        return;
                    }
                    bool IsCanYaoBaowu = true;
                    // Fixed alignment gates of plus or minus 500: exactly 500 passes for NeedShane
                    // 1, and exactly -500 passes for NeedShane -1.
                    if (ZFun.GO.NeedShane(_nowJHRenD.Menpai) == 1 && LinS.MenpaiShane < 500) {
                        SMF.StartDuihua("JHDiShane", _nowRenD.PICZKey, _nowRenD.Name, "None");
                        IsCanYaoBaowu = false;
                    } 
                    if(ZFun.GO.NeedShane(_nowJHRenD.Menpai) == -1 && LinS.MenpaiShane > -500) {
                        SMF.StartDuihua("JHGaoShane", _nowRenD.PICZKey, _nowRenD.Name, "None");
                        IsCanYaoBaowu = false;
                    }

                    if (IsCanYaoBaowu) {
                        // Favor needed by faction: Youjian and Longmen 400, Qingcheng 500,
                        // Duanjia, Taohua and Baituo 600, Xiangyang 750, any other 700. For
                        // example, Qingcheng at favor 480 gets "YaoBaowuDiHaogan".
                        // JieshouYaobaowuGao is the method that sends the request.
                        int aaNeedHaogan = 0;
                        if (_nowJHRenD.Menpai == EnumNPCMenpai.Youjian || _nowJHRenD.Menpai == EnumNPCMenpai.Longmen) {
                            aaNeedHaogan = 400;
                        } else if(_nowJHRenD.Menpai == EnumNPCMenpai.Qingcheng) {
                            aaNeedHaogan = 500;
                        } else if (_nowJHRenD.Menpai == EnumNPCMenpai.Duanjia || _nowJHRenD.Menpai == EnumNPCMenpai.Taohua || _nowJHRenD.Menpai == EnumNPCMenpai.Baituo) {
                            aaNeedHaogan = 600;
                        }else if(_nowJHRenD.Menpai == EnumNPCMenpai.Xiangyang) {
                            aaNeedHaogan = 750;
                        } else {
                            aaNeedHaogan = 700;
                        }
                        if (LinS.HaoganDic[_nowJHRenD.Menpai] < aaNeedHaogan) {
                            SMF.StartDuihua("YaoBaowuDiHaogan", _nowRenD.PICZKey, _nowRenD.Name, LinS.InJHDiziD.PICZKey);
                        } else {
                            SMF.StartDuihua("YaoBaowuGaoHaogan", _nowRenD.PICZKey, _nowRenD.Name, LinS.InJHDiziD.PICZKey);
                        }
                    }
                    break;
                case EnumJHRenGN.Task:
                    // Only one faction task at a time; FanhuiJianghuShouye is where it is cleared.
                    if (LinS.ShiliTask != EnumNPCMenpai.None) {
                        SMF.ShowTishi("你已经领取了任务", EnumTishiType.Xitong);
                        return;
                    }
                    // Youjian refuses any negative MenpaiShane and Longmen refuses any positive
                    // one, so a MenpaiShane of exactly 0 passes both.
                    if (_nowJHRenD.Menpai == EnumNPCMenpai.Youjian && LinS.MenpaiShane < 0) {
                        SMF.ShowTishi("有间客栈任务是不会发给邪派人士的", EnumTishiType.Xitong);
                        return;
                    }
                    if (_nowJHRenD.Menpai == EnumNPCMenpai.Longmen && LinS.MenpaiShane > 0) {
                        SMF.ShowTishi("龙门客栈任务是不会发给正派人士的", EnumTishiType.Xitong);
                        return;
                    }

                    int jLevel2 = ZFun.GO.GetJiaohuLevel(_nowJHRenD.Menpai);
                    if (LinS.MenpaiLevel < jLevel2) {
                        SMF.ShowTishi("此势力需要" + jLevel2 + "声望等级，才能进行交互", EnumTishiType.Xitong);
                        return;
                    }

                    // Stores the task's faction and shows its point name; JieshouShiliTaskChufa
                    // reads LinS.ShiliTask to choose the enemy lineup.
                    LinS.ShiliTask = _nowJHRenD.Menpai;
                    ShiliDianOB.SetActive(true);
                    TShiliDian.text = ZFun.GO.GetShiliTaskDianName(LinS.ShiliTask);
                    SMF.StartDuihua("ShiliTask", _nowRenD.PICZKey, _nowRenD.Name, "None");
                    break;
                case EnumJHRenGN.Jisha:
                    // Zero or negative fatigue blocks any kill; a boss needs at least 30. For
                    // example, FBPilaoI 25 allows a normal target but refuses a boss. No fatigue
                    // is deducted in this method.
                    if (LinS.FBPilaoI <= 0) {
                        SMF.ShowTishi("此弟子已经相当疲倦了，休息一下吧", EnumTishiType.Xitong);
                        return;
                    }
                    if (_nowRenD.IsBoss) {
                        if (LinS.FBPilaoI < 30) {
                            SMF.ShowTishi("击杀BOSS需要30点精力", EnumTishiType.Xitong);
                            return;
                        }
                    }

                    // Only the disciple who entered the place fights here, not the player or the
                    // deployed disciples; the opponent is the clicked person.
                    LinS.FightInfo = new FightInfo();
                    LinS.FightInfo.PList.Add(LinS.InJHDiziD);
                    LinS.FightInfo.DList.Add(_nowRenD);
                    // Random.Range(0, 100) returns 0 to 99, so values 0 to 29 give a 30% chance of
                    // a second enemy built from the same ZKey, and only for non-boss targets.
                    if (_nowRenD.IsBoss == false && UnityEngine.Random.Range(0, 100) < 30) {
                        //非BOSS类型，生成敌方二号角色
                        LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD(_nowRenD.ZKey));
                    }
                    // IsJishaBoss mirrors the target's IsBoss flag.
                    if (_nowRenD.IsBoss) {
                        LinS.FightInfo.IsJishaBoss = true;
                    } else {
                        LinS.FightInfo.IsJishaBoss = false;
                    }
                    LinS.FightInfo.FightType = EnumFightType.Jisha;

                    LinS.IsJishaFight = true;

                    SMF.EnterFight();
                    break;
                case EnumJHRenGN.Zhuxian:
                    // Completed main quests are refused first, then any player whose NewbieI is
                    // below 17.
                    if (LinS.ZhuxianOKList.Contains(_nowJHRenD.ZhuxianZKey)) {
                        SMF.ShowTishi("你已完成此主线任务", EnumTishiType.Xitong);
                        return;
                    }
                    if (LinS.NewbieI < 17) {
                        SMF.ShowTishi("需要新手指引达到17步才能开启主线事件", EnumTishiType.Xitong);
                        return;
                    }

                    int aaNeedMenpaiLevel = 0;
                    int aaNeedHuiheI = 0;
                    // Each main-quest key maps to a minimum faction level and a latest total turn
                    // count; an unlisted key falls to level 100 and turn 10000.
                    switch (_nowJHRenD.ZhuxianZKey) {
                        case "ZXjlsfh":
                            aaNeedMenpaiLevel = 3;
                            aaNeedHuiheI = 15;
                            break;
                        case "ZXdljhzle":
                            aaNeedMenpaiLevel = 8;
                            aaNeedHuiheI = 40;
                            break;
                        case "ZXjzdnlf":
                            aaNeedMenpaiLevel = 12;
                            aaNeedHuiheI = 80;
                            break;
                        case "ZXwwsstl":
                            aaNeedMenpaiLevel = 15;
                            aaNeedHuiheI = 130;
                            break;
                        case "ZXfzzsj":
                            aaNeedMenpaiLevel = 20;
                            aaNeedHuiheI = 210;
                            break;
                        case "ZXllgcmncy":
                            aaNeedMenpaiLevel = 25;
                            aaNeedHuiheI = 300;
                            break;
                        case "ZXcygyzy":
                            aaNeedMenpaiLevel = 28;
                            aaNeedHuiheI = 390;
                            break;
                        case "ZXxsssfe":
                            aaNeedMenpaiLevel = 35;
                            aaNeedHuiheI = 480;
                            break;
                        case "ZXkljxwj":
                            aaNeedMenpaiLevel = 40;
                            aaNeedHuiheI = 600;
                            break;
                        case "ZXczzmrdh":
                            aaNeedMenpaiLevel = 55;
                            aaNeedHuiheI = 750;
                            break;
                        case "ZXjzxdlz":
                            aaNeedMenpaiLevel = 60;
                            aaNeedHuiheI = 960;
                            break;
                        case "ZXylzyxdh":
                            aaNeedMenpaiLevel = 65;
                            aaNeedHuiheI = 1200;
                            break;
                        case "ZXxzmqwd":
                            aaNeedMenpaiLevel = 68;
                            aaNeedHuiheI = 1500;
                            break;
                        case "ZXqmm":
                            aaNeedMenpaiLevel = 72;
                            aaNeedHuiheI = 1950;
                            break;
                        case "ZXssjmzzc":
                            aaNeedMenpaiLevel = 75;
                            aaNeedHuiheI = 2400;
                            break;
                        case "ZXcygdz":
                            aaNeedMenpaiLevel = 78;
                            aaNeedHuiheI = 3150;
                            break;
                        case "ZXshydz":
                            aaNeedMenpaiLevel = 82;
                            aaNeedHuiheI = 3900;
                            break;
                        case "ZXyxddz":
                            aaNeedMenpaiLevel = 85;
                            aaNeedHuiheI = 5100;
                            break;
                        case "ZXjqydz":
                            aaNeedMenpaiLevel = 88;
                            aaNeedHuiheI = 6300;
                            break;
                        case "ZXfpgz":
                            aaNeedMenpaiLevel = 95;
                            aaNeedHuiheI = 8400;
                            break;
                        default:
                            aaNeedMenpaiLevel = 100;
                            aaNeedHuiheI = 10000;
                            break;
                    }

                    // For example, "ZXjlsfh" needs MenpaiLevel of at least 3.
                    if (LinS.MenpaiLevel < aaNeedMenpaiLevel) {
                        SMF.ShowTishi("开启此主线需要门派声望" + aaNeedMenpaiLevel + "级", EnumTishiType.Xitong);
                        return;
                    }

                    // The turn limit is inclusive: with a limit of 15, a total of 15 still passes
                    // and 16 shows the missed notice.
                    if(LinS.HuiheDic[EnumHuihe.Zong] > aaNeedHuiheI) {
                        SMF.ShowTishi("你已经错过此主线任务的时间", EnumTishiType.Xitong);
                        return;
                    }

                    // The quest key itself is used as the dialogue key; JieshouZhuxianDuihua
                    // builds the fight for the same key.
                    SMF.StartDuihua(_nowJHRenD.ZhuxianZKey, _nowRenD.PICZKey, _nowRenD.Name, "None");
                    break;
            }
        }
        /// <summary>
        /// 请教好感对话OK
        /// </summary>
        public void JieshouQingjiaoDuihuaOK() {
            // One-on-one fight between the entering disciple and the clicked person, typed
            // Qingjiao.
            LinS.FightInfo = new FightInfo();
            LinS.FightInfo.PList.Add(LinS.InJHDiziD);
            LinS.FightInfo.DList.Add(_nowRenD);
            LinS.FightInfo.FightType = EnumFightType.Qingjiao;

            SMF.EnterFight();
        }

        /// <summary>
        /// 与某门派进行的送礼
        /// </summary>
        /// <param name="CoI"></param>
        public void BtnJHSongli(int CoI) {
            AudioController.Play("Button1");

            // After a successful gift this visit, further clicks only play the sound.
            if (_isHaveSL) {
                return;
            }
            switch (CoI) {
                case 1:
                    // Gift 1 is allowed only while favor is below 20.
                    if (LinS.HaoganDic[_nowJHRenD.Menpai] >= 20) {
                        //好感太高，不能送此礼物
                        SMF.ShowTishi("以两派之间的关系，选这个礼物似乎已不合适", EnumTishiType.Xitong);
                        return;
                    }
                    break;
                case 2:
                    // Gift 2 needs favor from 20 up to 159 and at least 300 Tongqian.
                    if (LinS.HaoganDic[_nowJHRenD.Menpai] >= 160 || LinS.HaoganDic[_nowJHRenD.Menpai] < 20) {
                        //好感太高，不能送此礼物
                        SMF.ShowTishi("以两派之间的关系，选这个礼物似乎已不合适", EnumTishiType.Xitong);
                        return;
                    }
                    if(LinS.Tongqian < 300) {
                        SMF.ShowTishi("门派的铜钱储量不足了", EnumTishiType.Xitong);
                        return;
                    }
                    break;
                case 3:
                    // Gift 3 needs favor from 20 up to 599 and at least 20 Yinpiao. For example,
                    // at favor 550 gifts 3 and 4 pass the favor check, while 1 and 2 are refused.
                    if (LinS.HaoganDic[_nowJHRenD.Menpai] >= 600 || LinS.HaoganDic[_nowJHRenD.Menpai] < 20) {
                        //好感太高，不能送此礼物
                        SMF.ShowTishi("以两派之间的关系，选这个礼物似乎已不合适", EnumTishiType.Xitong);
                        return;
                    }
                    if (LinS.Yinpiao < 20) {
                        SMF.ShowTishi("门派的银票储量不足了", EnumTishiType.Xitong);
                        return;
                    }
                    break;
                case 4:
                    // Gift 4 needs favor from 500 up to 799 and at least one Yingxiongling; 800 or
                    // more shows the "already highest" notice instead.
                    if (LinS.HaoganDic[_nowJHRenD.Menpai] >= 800) {
                        //好感太高，不能送此礼物
                        SMF.ShowTishi("两派之间的好感已经最高了", EnumTishiType.Xitong);
                        return;
                    } else if(LinS.HaoganDic[_nowJHRenD.Menpai] < 500) {
                        SMF.ShowTishi("以两派之间的关系，选这个礼物似乎已不合适", EnumTishiType.Xitong);
                        return;
                    }
                    if (LinS.Yingxiongling < 1) {
                        SMF.ShowTishi("英雄令不足了，下次比武大会努力吧", EnumTishiType.Xitong);
                        return;
                    }
                    break;
            }

            // Stored before sending so that the callback's message matches the gift the player
            // chose.
            _songliI = CoI;
            ActionParam param = new ActionParam();
            param["RenZKey"] = LinS.InJHDiziD.ZKey;
            // The faction is sent as its enum name, while JieshouYaobaowuGao sends it as an
            // integer.
            param["Menpai"] = _nowJHRenD.Menpai.ToString();
            param["SongliI"] = CoI;
            Net.Instance.Send(1033, OnJHSongliCB, param);
        }
        private void OnJHSongliCB(ActionResult actionResult) {
            // Status codes are handled as in OnEnterJHCB; the gift is applied only on Success.
            if (actionResult != null) {
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin) {
                    //数据库验证出错，强制退出
                    SMF.LoadScene("Denglu");
                } else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai) {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                    return;
                } else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu) {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                    return;
                } else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success) {
                    AudioController.Play("Lianzhi");
                    _isHaveSL = true;

                    int jHaogan = actionResult.Get<int>("GetHaoganI");
                    // Favor rises by the server's GetHaoganI amount; the client adds it locally to
                    // LinS.HaoganDic.
                    LinS.HaoganDic[_nowJHRenD.Menpai] += jHaogan;
                    string aaS = string.Empty;
                    switch (_songliI) {
                        case 1:
                            aaS = _nowRenD.Name + "说道：贵派的拜贴我就收下了，阁下请回吧。(好感增加" + jHaogan + "点)";
                            break;
                        case 2:
                            aaS = _nowRenD.Name + "说道：贵派的心意收到了，望我们有更多的发展。(好感增加" + jHaogan + "点)";
                            break;
                        case 3:
                            aaS = _nowRenD.Name + "说道：贵派真是客气，如此我就恭敬不如从命了。(好感增加" + jHaogan + "点)";
                            break;
                        case 4:
                            aaS = _nowRenD.Name + "说道：年度武林大会的英雄令？在下十分感谢！。(好感增加" + jHaogan + "点)";
                            break;
                    }
                    AddJHChatOne(aaS, EnumTYColor.Cyan);

                    // ZYType 1, 2 and 3 overwrite Tongqian, Yinpiao and Yingxiongling with the
                    // server's Ziyuan value rather than subtracting a cost locally.
                    if (actionResult.Get<int>("ZYType") == 1) {
                        LinS.Tongqian = actionResult.Get<int>("Ziyuan");
                    }
                    if (actionResult.Get<int>("ZYType") == 2) {
                        LinS.Yinpiao = actionResult.Get<int>("Ziyuan");
                    }
                    if (actionResult.Get<int>("ZYType") == 3) {
                        LinS.Yingxiongling = actionResult.Get<int>("Ziyuan");
                    }

                    //标记已经完成一次行动
                    LinS.HaveXingdongL.Add(LinS.InJHDiziD.ZKey);

                    SongliOB.SetActive(false);

                    // The thank-you line stays visible for 2.2 seconds before the view returns to
                    // the map.
                    StartCoroutine(IESongliOK());

                    // Reports newbie step 19 and one daily Songli action to the scene manager.
                    SMF.WanchengNewbie(19);

                    SMF.MeiriAdd(EnumMeiriT.Songli);
                } 
            }
        }
        private IEnumerator IESongliOK() {
            // Uses scaled time; deactivating this GameObject before it fires stops the coroutine,
            // and the return to the map does not happen.
            yield return new WaitForSeconds(2.2f);

            // Returns to the map and clears the place's chat log and any faction task.
            FanhuiJianghuShouye(); 
        }

        public void BtnCloseSongli() {
            AudioController.Play("Button1");

            SongliOB.SetActive(false);
        }

        /// <summary>
        /// 掠夺对话OK
        /// </summary>
        public void JieshouLueduoDuihuaOK() {
            // The player and the deployed disciples face the elder lineup that
            // ZFun.GetZhenrongZhanglao returns for the person's faction, each key built by
            // SCNPCRenD.
            LinS.FightInfo = new FightInfo();
            LinS.FightInfo.PList.Add(RenFun.PlayerD);
            for (int ii = 0; ii < LinS.ChuzhanDiziList.Count; ii++) {
                LinS.FightInfo.PList.Add(LinS.ChuzhanDiziList[ii]);
            }
            List<string> zzSL = ZFun.GO.GetZhenrongZhanglao(_nowJHRenD.Menpai);
            for (int ii = 0; ii < zzSL.Count; ii++) {
                LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD(zzSL[ii]));
            }
            LinS.FightInfo.FightType = EnumFightType.Lueduo;
            // The person's JHRenD travels with the fight in FightInfo.JHRenD.
            LinS.FightInfo.JHRenD = _nowJHRenD;

            SMF.EnterFight();
        }

        /// <summary>
        /// 提观对话OK
        /// </summary>
        public void JieshouTiguanDuihuaOK() {
            // Same party as the Lueduo fight, but the enemies come from the head lineup in
            // ZFun.GetZhenrongZhangmen.
            LinS.FightInfo = new FightInfo();
            LinS.FightInfo.PList.Add(RenFun.PlayerD);
            for (int ii = 0; ii < LinS.ChuzhanDiziList.Count; ii++) {
                LinS.FightInfo.PList.Add(LinS.ChuzhanDiziList[ii]);
            }
            List<string> zzSL = ZFun.GO.GetZhenrongZhangmen(_nowJHRenD.Menpai);
            for (int ii = 0; ii < zzSL.Count; ii++) {
                LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD(zzSL[ii]));
            }
            LinS.FightInfo.FightType = EnumFightType.Tiguan;
            LinS.FightInfo.JHRenD = _nowJHRenD;

            SMF.EnterFight();
        }

        /// <summary>
        /// 与某门派要宝物对话OK
        /// </summary>
        public void JieshouYaobaowuGao() {
            // Request 1034 sends the disciple's key and the faction as an integer; OnYaoBaowuCB
            // handles the reply.
            ActionParam param = new ActionParam();
            param["RenZKey"] = LinS.InJHDiziD.ZKey;
            param["MenpaiiI"] = (int)_nowJHRenD.Menpai;
            Net.Instance.Send(1034, OnYaoBaowuCB, param);
        }
        private void OnYaoBaowuCB(ActionResult actionResult) {
            if (actionResult != null) {
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin) {
                    //数据库验证出错，强制退出
                    SMF.LoadScene("Denglu");
                } else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai) {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                    return;
                } else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu) {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                    return;
                } else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success) {
                    // The server picks the treasure and returns its key.
                    string aaZKey = actionResult.Get<string>("BaowuZKey");
                    //每派只给一次，本次登录内也记下
                    LinS.HaveYaobaowuList.Add(_nowJHRenD.Menpai);
                    List<EquipD> aaEDList = new List<EquipD>();
                    // One equipment item is built from the returned key, and the results screen
                    // opens with a message naming the faction.
                    aaEDList.Add(EquipFun.GO.SCEquip(aaZKey, 1));
                    SMF.OnJiesuan.ZInit(null, "由于两派素来交好，" + ZFun.GO.GetMenpaiName(_nowJHRenD.Menpai) + "赠予了此宝物", EnumJiesuanRen.NanQian, aaEDList);
                }
            }
        }

        /// <summary>
        /// 主线任务对话结束，安排敌人并进入战斗
        /// </summary>
        /// <param name="CoZKey"></param>
        public void JieshouZhuxianDuihua(string CoZKey) {
            // FightInfo carries the quest key so the fight can be tied to this quest; the party is
            // the player plus the deployed disciples, in order.
            LinS.FightInfo = new FightInfo();
            LinS.FightInfo.FightType = EnumFightType.ZhuxianTask;
            LinS.FightInfo.ZhuxianZKey = CoZKey;
            LinS.FightInfo.PList.Add(RenFun.PlayerD);
            foreach (RenD te in LinS.ChuzhanDiziList) {
                LinS.FightInfo.PList.Add(te);
            }

            switch (CoZKey) {
                case "ZXjlsfh":
                    // For "ZXjlsfh", each enemy's MaxHP is scaled by 0.6, truncated to an integer
                    // and raised to at least 200, then HP is refilled to match. For example, 300
                    // becomes 180 and is raised to 200, while 1000 becomes 600.
                    RenD yyD1 = RenFun.GO.SCNPCRenD("WRenchuz");
                    yyD1.MaxHP = (int)(yyD1.MaxHP * 0.6f);
                    if(yyD1.MaxHP < 200) {
                        yyD1.MaxHP = 200;
                    }
                    yyD1.HP = yyD1.MaxHP;
                    LinS.FightInfo.DList.Add(yyD1);
                    RenD yyD2 = RenFun.GO.SCNPCRenD("WLeimeng");
                    yyD2.MaxHP = (int)(yyD2.MaxHP * 0.6f);
                    if (yyD2.MaxHP < 200) {
                        yyD2.MaxHP = 200;
                    }
                    yyD2.HP = yyD2.MaxHP;
                    LinS.FightInfo.DList.Add(yyD2);
                    RenD yyD3 = RenFun.GO.SCNPCRenD("WMkebs");
                    yyD3.MaxHP = (int)(yyD3.MaxHP * 0.6f);
                    if (yyD3.MaxHP < 200) {
                        yyD3.MaxHP = 200;
                    }
                    yyD3.HP = yyD3.MaxHP;
                    LinS.FightInfo.DList.Add(yyD3);
                    RenD yyD4 = RenFun.GO.SCNPCRenD("WHdh");
                    yyD4.MaxHP = (int)(yyD4.MaxHP * 0.6f);
                    if (yyD4.MaxHP < 200) {
                        yyD4.MaxHP = 200;
                    }
                    yyD4.HP = yyD4.MaxHP;
                    LinS.FightInfo.DList.Add(yyD4);
                    // GuaiHPBi is set to 0.6 here as well as the direct MaxHP cut above.
                    LinS.FightInfo.GuaiHPBi = 0.6f;
                    break;
                // Other quest keys add their enemies at the stats SCNPCRenD returns; a key listed
                // more than once, as in "ZXdljhzle", adds one enemy per listing.
                case "ZXfzzsj":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WHongrenx"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WHongreny"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WYurenh"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WLuorenj"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("CYuhenx"));
                    break;
                case "ZXczzmrdh":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YQiuchuj"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YXueren"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YQiuwanr"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YXiangyou"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("POuyangf"));
                    break;
                case "ZXjzdnlf":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GHuatieg"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GXiaowangy"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WTlz"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WLeimeng"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WXibao"));
                    break;
                case "ZXjzxdlz":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YXueren"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YMowenza"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YZiyoux"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("PMingwangz"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GLingzhis"));
                    break;
                case "ZXllgcmncy":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GBoduoy"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GHanxiaoy"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GWanyanp"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GQufeiyan"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GZhaozix"));
                    break;
                case "ZXdljhzle":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WJianhudz"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WJianhudz"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WJianhudz"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WJianhudz"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WJianhudz"));
                    break;
                case "ZXjqydz":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("RDongfangy"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("OYinyangys"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("OYinyangys"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YShangguany"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YXiangyou"));
                    break;
                case "ZXssjmzzc":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("OXuanhant"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YZuozhangc"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YDingmian"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YLubo"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("PYuezhenj"));
                    break;
                case "ZXxzmqwd":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("PHuanglaog"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YQiuwanr"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YZhangtianx"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YHongxiaot"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WHuangtianl"));
                    break;
                case "ZXxsssfe":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YBaiqianjian"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GZhaozix"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GQianzil"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YZiyoux"));
                    break;
                case "ZXcygyzy":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GYinzhiyin"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GZhaozhij"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GQuanzhendz"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GQuanzhendz"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GQuanzhendz"));
                    break;
                case "ZXcygdz":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("OXiyufaw"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YFanseng"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YFanseng"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YFanseng"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YFanseng"));
                    break;
                case "ZXkljxwj":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YHeyix"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YBansux"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YZhaosy"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GYinleizi"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("CSimaqin"));
                    break;
                case "ZXshydz":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("OZhangwuj"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YYangyao"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YFanxiao"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YBaixuyingw"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YFuqingyw"));
                    break;
                case "ZXqmm":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("PQingczl"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("PQingczl"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("CYuhenx"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WHongrenx"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("WHongreny"));
                    break;
                case "ZXwwsstl":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GSitulei"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("CZengsi"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("GYueling"));
                    break;
                case "ZXylzyxdh":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("PYuezhenj"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YQiuwanr"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YZiyoux"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("YQiuchuj"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("PChenjial"));
                    break;
                case "ZXyxddz":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("OShiyouw"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("OXueyanb"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("OXuanhant"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("OShiyouw"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("OShiyouw"));
                    break;
                case "ZXfpgz":
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("RYuenv"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("RYuenv"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("RYuenv"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("RYuenv"));
                    LinS.FightInfo.DList.Add(RenFun.GO.SCNPCRenD("RYuenv"));
                    break;
            }

            // Starts the fight from the FightInfo built for this quest.
            SMF.EnterFight();
        }
    }
}
