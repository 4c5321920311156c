/*
 * Keeps one persistent object across scenes that owns the shared UI panels and carries out
 * gameplay actions for whichever scene screens have registered themselves in its properties.
 * Button handlers read the current selection or the LinS state, send a numbered request through
 * Net.Instance, and the matching callback writes the server's totals back into LinS. The callback
 * then refills the warehouse or library grids and shows a settlement list whose rows are built by
 * Tup from old and new values. Several handlers copy the selection into a _cz or _now field before
 * sending, because the callback reads that field rather than the reply. Each callback first passes
 * the reply through Fanhui, which handles the shared error codes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TalroDor.JumpJumpJump;

namespace EvlaVia
{
    /// <summary>
    /// 场景管理：跨场景常驻的 "SceneManagerFun" 物体。持有公共面板（提示、对话、详情、仓库、
    /// 藏经阁、选人、战斗、小游戏），各场景脚本在 Awake 时把自己登记到这里。
    /// </summary>
    public class SceneManagerFun : MonoBehaviour
    {
        /// <summary>
        /// The first instance to run Awake; any later copy of this object destroys itself, so
        /// static callers and scene scripts always reach the same panels.
        /// </summary>
        static SceneManagerFun _only;

        #region 场景登记（各脚本 Awake 时填写）
        /// <summary>主界面。</summary>
        public Main Main { get; set; }
        /// <summary>登录界面。</summary>
        public Denglu Denglu { get; set; }
        /// <summary>论剑聊天。</summary>
        public Chat Chat { get; set; }
        /// <summary>江湖地图。</summary>
        public Jianghu Jianghu { get; set; }
        /// <summary>论剑。</summary>
        public Lunjian Lunjian { get; set; }
        /// <summary>宗门。</summary>
        public Menpai Menpai { get; set; }
        /// <summary>弟子面板（MainDiziOB 上），首次打开时登记。</summary>
        public OnAllDizi OnAllDizi { get; set; }
        /// <summary>结算界面。</summary>
        public OnJiesuan OnJiesuan { get; set; }
        /// <summary>新手指引，首次激活时登记。</summary>
        public OnNewbie OnNewbie { get; set; }
        #endregion

        #region 常驻面板
        /// <summary>提示层：系统/普通提示、大提示、跑马灯。</summary>
        public OnTishiUI OnTishiUI;
        /// <summary>弟子总面板（带 OnAllDizi）。</summary>
        public GameObject MainDiziOB;
        /// <summary>对话面板。</summary>
        public OnDuihua OnDuihua;
        /// <summary>弟子详情。</summary>
        public OnShowDizi OnShowDizi;
        /// <summary>武功详情。</summary>
        public OnShowSkill OnShowSkill;
        /// <summary>物品详情（装备/材料）。</summary>
        public OnShowItem OnShowItem;
        /// <summary>绝招详情。</summary>
        public OnShowJuezhao OnShowJuezhao;
        /// <summary>玩家名片。</summary>
        public OnPlayerInfo OnPlayerInfo;
        /// <summary>选择弟子/掌门面板。</summary>
        public OnChooseDZZJ OnChooseDZZJ;
        /// <summary>新手指引面板（带 OnNewbie）。</summary>
        public OnNewbie NewbieZYOB;
        /// <summary>加载遮罩（客官，请稍等）。</summary>
        public GameObject LoadingOB;
        /// <summary>延时遮罩及其文字。</summary>
        public GameObject YanshiOB;
        /// <summary>
        /// Label on the delay overlay that ShowYanshi fills before showing it.
        /// </summary>
        public Text YanshiText;
        /// <summary>延时遮罩停留秒数。</summary>
        public float YanshiTime = 1.5f;
        /// <summary>仓库面板、格子父物体、格子模板（带 OnGrid）、格子总数。</summary>
        public GameObject WupinOB;
        public Transform WupinParentTS;
        public GameObject WupinGridOne;
        /// <summary>
        /// Number of warehouse grid copies WPSCGrid creates; how many of them are unlocked is
        /// worked out separately from the warehouse building level.
        /// </summary>
        public int WupinGridCount = 100;
        /// <summary>藏经阁面板、格子父物体、格子模板（带 OnCJGrid）、格子总数。</summary>
        public GameObject CJOB;
        public Transform CJParentTS;
        public GameObject CJGridOne;
        /// <summary>
        /// Number of library grid copies CJSCGrid creates; the building level decides how many are
        /// unlocked.
        /// </summary>
        public int CJGridCount = 60;
        /// <summary>战斗场景；战斗中为本场的复制（复制体 Awake 时自行登记）。</summary>
        public FightScene FightScene;
        /// <summary>小游戏模板，每次进入复制一份。</summary>
        public GameManager XYXGameManager;
        #endregion

        /// <summary>
        /// Difficulty passed to EnterXYX when a disciple is sent to the training ground from the
        /// chooser.
        /// </summary>
        const int YanwuNandu = 5;
        const string Cuowu = "数据出错，建议重启游戏";

        /// <summary>
        /// Grid copies in index order. KongGrid fills them front to back, so this order is the
        /// on-screen fill order.
        /// </summary>
        List<OnGrid> _wpGridList = new List<OnGrid>();
        /// <summary>
        /// Library grid copies in index order; CJSCSkill places skills into the unlocked ones from
        /// the front.
        /// </summary>
        List<OnCJGrid> _cjGridList = new List<OnCJGrid>();
        /// <summary>
        /// The skill type tab shown last, so CailiaoOver can redraw the same tab after a merge or
        /// use.
        /// </summary>
        EnumSkillType _nowCJType = EnumSkillType.Quanzhang;
        /// <summary>
        /// Equipment open in the item details panel; BtnFenjie and BtnQianghua act on it. It is
        /// null while a material or a settlement item is shown.
        /// </summary>
        EquipD _nowEquip;
        /// <summary>
        /// Whether _nowEquip was opened from the warehouse (true) or from something worn (false);
        /// it decides whether it can be decomposed and which strengthen request is sent.
        /// </summary>
        bool _nowEquipInCK;
        /// <summary>
        /// Material open in the item details panel; the merge and use buttons act on it.
        /// </summary>
        CailiaoD _nowCailiao;
        //正在请求中的装备、材料
        EquipD _czEquip;
        /// <summary>
        /// Warehouse flag copied together with _czEquip, so the strengthen callback reopens the
        /// details in the same mode that was used for the request.
        /// </summary>
        bool _czInCK;
        /// <summary>
        /// Material whose merge or use request is pending; its count is updated from the reply.
        /// </summary>
        CailiaoD _czCailiao;
        /// <summary>
        /// Skill last shown in skill details; BtnCanwu hands it to the chooser through
        /// LinS.DiziToSkillD.
        /// </summary>
        SkillD _nowSkill = new SkillD();
        /// <summary>
        /// Person picked in the chooser. Callbacks update this person even if another one was
        /// picked while the request was pending.
        /// </summary>
        RenD _nowRenD;
        /// <summary>
        /// The chooser mode at the time of the pick; OnZiyuanCB uses it to tell odd jobs, mining
        /// and hunting apart.
        /// </summary>
        string _nowDiziTo = string.Empty;
        /// <summary>
        /// Skill being studied; OnCanwuCB adds it to _nowRenD at level 1.
        /// </summary>
        SkillD _nowCanwuSkill = new SkillD();
        /// <summary>
        /// Current mini-game copy, destroyed before a new one is created and when leaving.
        /// </summary>
        GameObject _xyxOB;
        /// <summary>
        /// The FightScene set in the Inspector, saved on the first EnterFight and used as the
        /// template for every later battle copy.
        /// </summary>
        FightScene _fightMuban;
        /// <summary>
        /// The battle copy made by EnterFight, destroyed when the battle ends or before the next
        /// copy is made.
        /// </summary>
        GameObject _fightOB;
        /// <summary>
        /// True while the IEBGXunhuan loop runs; it keeps StartBGXunhuan from starting a second
        /// loop.
        /// </summary>
        bool _isBGXunhuan;
        /// <summary>
        /// Quality tier sent with the last bulk decompose request; the callback uses it to stamp
        /// the cooldown and remove items.
        /// </summary>
        int _fenjiePinzhi;

        void Awake()
        {
            // 重回登录场景时的第二份直接销毁
            if (_only != null && _only != this)
            {
                // Destroy only takes effect later in the frame, so the copy is deactivated first
                // to keep it from showing or running in the meantime.
                gameObject.SetActive(false);
                Destroy(gameObject);
                return;
            }
            _only = this;
            DontDestroyOnLoad(gameObject);
            // Filled only when empty, so an ID already set elsewhere is kept.
            if (LinS.AndroidID.Length == 0)
            {
                LinS.AndroidID = SystemInfo.deviceUniqueIdentifier;
            }
            // 提示层常开，其子项自己隐藏
            if (OnTishiUI != null)
            {
                // Only the layer itself is switched on here; its children decide on their own
                // whether to show.
                OnTishiUI.gameObject.SetActive(true);
            }
        }

        #region 提示
        /// <summary>
        /// 提示文字，默认系统提示。
        /// </summary>
        public void ShowTishi(string CoS, EnumTishiType CoType = EnumTishiType.Xitong)
        {
            TishiKai();
            OnTishiUI.Add(CoS, CoType);
        }

        /// <summary>
        /// 大提示，小字 "None" 为不显示。
        /// </summary>
        public void ShowDaTishi(string CoDa, string CoXiao = "None")
        {
            TishiKai();
            OnTishiUI.ShowDatishi(CoDa, CoXiao);
        }

        /// <summary>
        /// 推送跑马灯：胜者是自己时最醒目。
        /// </summary>
        public void JieshouPM(string CoRenName, string CoZJName, string CoMessage, int CoWinUserId)
        {
            TishiKai();
            // Example with LinS.UserId 42: a winner id of 42 gives level 3, 7 gives level 2, and 0
            // or a negative id gives level 1.
            int level = CoWinUserId == LinS.UserId ? 3 : (CoWinUserId > 0 ? 2 : 1);
            OnTishiUI.AddPM("【" + CoRenName + "】" + CoZJName + "：" + CoMessage, level);
        }

        /// <summary>
        /// Called before each tip call, so tips still appear after something has hidden the layer.
        /// </summary>
        void TishiKai()
        {
            if (!OnTishiUI.gameObject.activeSelf)
            {
                OnTishiUI.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 加载遮罩开关。
        /// </summary>
        public void ShowLoadingTishi(bool CoIsShow)
        {
            LoadingOB.SetActive(CoIsShow);
        }

        /// <summary>
        /// 显示延时遮罩片刻，然后执行回调。
        /// </summary>
        public void ShowYanshi(string CoS, System.Action CoCB)
        {
            YanshiText.text = CoS;
            YanshiOB.SetActive(true);
            // Calls are not queued. Each call starts its own wait, and whichever wait ends first
            // hides the shared overlay.
            StartCoroutine(IEYanshi(CoCB));
        }

        IEnumerator IEYanshi(System.Action CoCB)
        {
            // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the overlay stays up
            // and the callback does not run.
            yield return new WaitForSeconds(YanshiTime);
            YanshiOB.SetActive(false);
            if (CoCB != null)
            {
                CoCB();
            }
        }

        /// <summary>
        /// 被踢下线：提示后回登录。
        /// </summary>
        public void JieshouTiren()
        {
            ShowTishi("账号已在别处登录，请重新登录", EnumTishiType.Xitong);
            // The tip stays visible through the scene change because OnTishiUI belongs to this
            // persistent object.
            LoadScene("Denglu");
        }
        #endregion

        #region 场景
        /// <summary>
        /// 切换场景；常驻面板先全部收起。
        /// </summary>
        public void LoadScene(string CoName)
        {
            // The target scene name is recorded before anything else, so code that runs while
            // panels are being closed can already read it.
            LinS.LoadSceneString = CoName;
            ShouqiMianban();
            if (_xyxOB != null)
            {
                // The mini-game copy is removed because it is not tied to a scene and would
                // otherwise stay on screen over the new one.
                Destroy(_xyxOB);
            }
            // Clearing both flags lets the background music loop choose tracks again in the new
            // scene.
            LinS.IsInFight = false;
            LinS.IsInXYX = false;
            if (CoName == "Denglu" && NewbieZYOB != null)
            {
                // The newbie guide panel is hidden only when going back to login; other scene
                // changes leave it as it was.
                NewbieZYOB.gameObject.SetActive(false);
            }
            SceneManager.LoadScene(CoName);
            // SceneManager.LoadScene finishes on the next frame, so NowSceneString already names
            // the target while the old scene is still shown.
            LinS.NowSceneString = CoName;
        }

        void ShouqiMianban()
        {
            // Panels that belong to this object would otherwise stay open into the next scene;
            // null fields are skipped.
            GameObject[] obs = { MainDiziOB, LoadingOB, YanshiOB, WupinOB, CJOB };
            foreach (GameObject ob in obs)
            {
                if (ob != null)
                {
                    ob.SetActive(false);
                }
            }
            // FightScene is closed here too, so a scene change during a battle does not leave the
            // battle view active.
            MonoBehaviour[] mbs = { OnDuihua, OnShowDizi, OnShowSkill, OnShowItem, OnShowJuezhao, OnPlayerInfo, OnChooseDZZJ, FightScene };
            foreach (MonoBehaviour mb in mbs)
            {
                if (mb != null)
                {
                    mb.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 刷新当前在场界面的数值。
        /// </summary>
        public void RefreshData()
        {
            // Only screens that are registered and active in the hierarchy are refreshed; Jianghu
            // updates just its fatigue display.
            if (IsZai(Main))
            {
                Main.UIRefresh();
            }
            if (IsZai(Menpai))
            {
                Menpai.UIRefresh();
            }
            if (IsZai(Lunjian))
            {
                Lunjian.UIRefresh();
            }
            if (IsZai(Jianghu))
            {
                Jianghu.RefreshFBPilao();
            }
        }

        bool IsZai(MonoBehaviour CoMB)
        {
            return CoMB != null && CoMB.gameObject.activeInHierarchy;
        }

        //开关在场界面
        void KaiguanJiemian(bool CoIsKai)
        {
            // Unlike RefreshData, this does not check whether a screen is active. A registered
            // screen from an unloaded scene has been destroyed and compares equal to null in
            // Unity, so it is skipped.
            if (Main != null) Main.Kaiguan(CoIsKai);
            if (Menpai != null) Menpai.Kaiguan(CoIsKai);
            if (Jianghu != null) Jianghu.Kaiguan(CoIsKai);
            if (Lunjian != null) Lunjian.Kaiguan(CoIsKai);
        }

        /// <summary>
        /// 让 BG2~BG4 背景音乐一直循环：都没在播时换播一首。
        /// </summary>
        public void StartBGXunhuan()
        {
            if (_isBGXunhuan)
            {
                return;
            }
            // The flag is set before the coroutine starts, so a repeated call in the same frame
            // also returns early.
            _isBGXunhuan = true;
            StartCoroutine(IEBGXunhuan());
        }

        IEnumerator IEBGXunhuan()
        {
            // The loop checks every two seconds and ends once the current scene is login; clearing
            // the flag afterwards lets the next StartBGXunhuan start a new loop.
            while (LinS.NowSceneString != "Denglu")
            {
                yield return new WaitForSeconds(2f);
                if (!LinS.IsInFight && !LinS.IsInXYX)
                {
                    BoBG();
                }
            }
            _isBGXunhuan = false;
        }

        void BoBG()
        {
            // A background track that is already playing is never cut off; a new one is picked
            // only after all three have stopped.
            if (AudioController.IsPlaying("BG2") || AudioController.IsPlaying("BG3") || AudioController.IsPlaying("BG4"))
            {
                return;
            }
            // Example: r = 55.2 is above 40 and at most 70, so BG3 plays. The split is about 40%
            // BG2, 30% BG3 and 30% BG4.
            float r = UnityEngine.Random.Range(0f, 100f);
            AudioController.PlayMusic(r <= 40f ? "BG2" : (r <= 70f ? "BG3" : "BG4"));
        }
        #endregion

        #region 对话与新手
        /// <summary>
        /// 打开对话面板并开始对话。
        /// </summary>
        public void StartDuihua(string CoZKey, string CoRenZKey = "None", string CoRenName = "None", string CoPlayerSide = "None")
        {
            // The panel is activated before it gets data, the same order every detail panel below
            // uses.
            OnDuihua.gameObject.SetActive(true);
            OnDuihua.StartDuihua(CoZKey, CoRenZKey, CoRenName, CoPlayerSide);
        }

        /// <summary>
        /// 新手指引面板开关（首次打开时 OnNewbie 登记）。
        /// </summary>
        public void ShowNewbieZY(bool CoIsShow)
        {
            NewbieZYOB.gameObject.SetActive(CoIsShow);
        }

        /// <summary>
        /// 完成新手步骤；指引尚未登记时不做。
        /// </summary>
        public void WanchengNewbie(int CoI)
        {
            // OnNewbie registers only when the guide is first activated, so steps completed before
            // then are dropped.
            if (OnNewbie != null)
            {
                OnNewbie.Wanchen(CoI);
            }
        }
        #endregion

        #region 详情面板
        /// <summary>弟子详情。</summary>
        public void ShowDizi(RenD CoD)
        {
            // On the first activation Unity runs the component's Awake and OnEnable inside
            // SetActive, so the panel is set up before ZInit hands it the person.
            OnShowDizi.gameObject.SetActive(true);
            OnShowDizi.ZInit(CoD);
        }

        /// <summary>武功详情；藏经阁里打开时可参悟。</summary>
        public void ShowSkill(SkillD CoD, bool CoIsCangjing)
        {
            // Remembered so that a later press of the study button knows which skill to hand to
            // the chooser.
            _nowSkill = CoD;
            OnShowSkill.gameObject.SetActive(true);
            OnShowSkill.ZInit(CoD, CoIsCangjing);
        }

        /// <summary>绝招详情。</summary>
        public void ShowJuezhao(JuezhaoD CoD)
        {
            OnShowJuezhao.gameObject.SetActive(true);
            OnShowJuezhao.ZInit(CoD);
        }

        /// <summary>装备详情；仓库里的可分解、强化。</summary>
        public void ShowEquip(EquipD CoD, bool CoIsInCangku)
        {
            _nowEquip = CoD;
            _nowEquipInCK = CoIsInCangku;
            // Clearing the material makes the merge and use buttons do nothing while equipment is
            // shown; ShowCailiao clears the equipment the same way.
            _nowCailiao = null;
            OnShowItem.gameObject.SetActive(true);
            OnShowItem.ZInit(CoD, CoIsInCangku);
        }

        /// <summary>材料详情。</summary>
        public void ShowCailiao(CailiaoD CoD, bool CoIsInCangku)
        {
            _nowCailiao = CoD;
            _nowEquip = null;
            OnShowItem.gameObject.SetActive(true);
            OnShowItem.ZInit(CoD, CoIsInCangku);
        }

        /// <summary>结算里的装备详情。</summary>
        public void ShowJiesuanEquip(EquipD CoD)
        {
            // Both selections are cleared, so every action button returns at once while a
            // settlement reward is being viewed.
            _nowEquip = null;
            _nowCailiao = null;
            OnShowItem.gameObject.SetActive(true);
            OnShowItem.ZInitJiesuan(CoD);
        }

        /// <summary>
        /// 查看玩家名片（1043）。
        /// </summary>
        public void ShowPlayerInfo(int CoUserId)
        {
            ActionParam ap = new ActionParam();
            ap["PUserId"] = CoUserId;
            // Request 1043 carries only the target user id; OnPlayerInfoCB fills the card from the
            // reply.
            Net.Instance.Send(1043, OnPlayerInfoCB, ap, true);
        }

        void OnPlayerInfoCB(ActionResult actionResult)
        {
            int f = Fanhui(actionResult);
            // Code 2 shows a not-found tip and then falls through to the Success check, which ends
            // the callback.
            if (f == 2)
            {
                ShowTishi("没有找到这位玩家", EnumTishiType.Xitong);
            }
            if (f != (int)EnumSF.Success)
            {
                return;
            }
            // Every field is read from the reply; the card holds nothing that came from local
            // state.
            PlayerInfoD d = new PlayerInfoD();
            d.MenpaiName = actionResult.Get<string>("MenpaiName");
            d.MenpaiEXP = actionResult.Get<int>("MenpaiEXP");
            d.Zhuanshi = actionResult.Get<int>("Zhuanshi");
            d.MenpaiShane = actionResult.Get<int>("MenpaiShane");
            d.ZhujueName = actionResult.Get<string>("ZhujueName");
            d.MainXishu = actionResult.Get<int>("MainXishu");
            d.ZiZhi = actionResult.Get<int>("ZiZhi");
            d.ZhujueEXP = actionResult.Get<int>("ZhujueEXP");
            d.DWFen = actionResult.Get<int>("DWFen");
            d.Pinzhi = actionResult.Get<int>("Pinzhi");
            OnPlayerInfo.gameObject.SetActive(true);
            OnPlayerInfo.ZInit(d);
        }
        #endregion

        #region 每日
        /// <summary>
        /// 每日活跃计数加一（1049），回来的 MeiriS 覆盖 LinS.MeiriI。
        /// </summary>
        public void MeiriAdd(EnumMeiriT CoT)
        {
            ActionParam ap = new ActionParam();
            ap["MeiriI"] = (int)CoT;
            Net.Instance.Send(1049, OnMeiriAddCB, ap, true);
        }

        void OnMeiriAddCB(ActionResult actionResult)
        {
            if (Fanhui(actionResult) != (int)EnumSF.Success)
            {
                return;
            }
            // The list is replaced, not merged. Example: "1|3||5" becomes [1, 3, 5] because empty
            // pieces are skipped; a piece that is not a number makes int.Parse throw.
            LinS.MeiriI.Clear();
            foreach (string s in actionResult.Get<string>("MeiriS").Split('|'))
            {
                if (s.Length > 0)
                {
                    LinS.MeiriI.Add(int.Parse(s));
                }
            }
        }
        #endregion

        #region 仓库
        /// <summary>
        /// 生成（CoIsFirst 时重建）仓库格子，按仓库等级开锁。
        /// </summary>
        public void WPSCGrid(bool CoIsFirst)
        {
            // Grid copies are rebuilt only when asked or when none exist yet. Otherwise only their
            // lock state is set again, which is cheaper on a repeat open.
            if (CoIsFirst || _wpGridList.Count == 0)
            {
                foreach (OnGrid g in _wpGridList)
                {
                    if (g != null) Destroy(g.gameObject);
                }
                _wpGridList.Clear();
                for (int i = 0; i < WupinGridCount; i++)
                {
                    // SCGrid names the copy before activating it, so the component sees its final
                    // name when it wakes.
                    OnGrid g = SCGrid(WupinGridOne, WupinParentTS, "Grid (" + i + ")").GetComponent<OnGrid>();
                    // Each grid gets its index here, so JieshouBtnOnGrid receives the slot number
                    // of the grid that was clicked.
                    g.GridNUm = i;
                    _wpGridList.Add(g);
                }
            }
            // Example: warehouse level 4 gives 20 + 5 × 4 = 40 open grids out of 100. No building
            // entry counts as level 0, giving 20, and level 16 or higher hits the cap of 100.
            int open = System.Math.Min(WupinGridCount, 20 + 5 * JianzhuLevel(EnumJianzhu.Cangku));
            for (int i = 0; i < _wpGridList.Count; i++)
            {
                _wpGridList[i].SetOpen(i < open);
                _wpGridList[i].SetFirst();
            }
        }

        /// <summary>
        /// 把 LinS 的装备与材料（残页、弟子碎片）放进仓库格子，完成后置 IsDengluDataOK。
        /// </summary>
        public void WPSCWupin()
        {
            FillWupin();
            // Login setup waits on IsDengluDataOK, so the flag is set only after the grids hold
            // the items.
            LinS.IsDengluDataOK = true;
        }

        /// <summary>
        /// Rebuilds the warehouse view from LinS: equipment in list order first, then scroll pages,
        /// then disciple shards. Entries with a count of 0 or -1 (already collected) are skipped,
        /// and items left over once the unlocked grids are full are not shown.
        /// </summary>
        void FillWupin()
        {
            foreach (OnGrid g in _wpGridList)
            {
                g.SetFirst();
            }
            foreach (EquipD e in LinS.EquipList)
            {
                AddEquip(e);
            }
            foreach (TupleSP<SkillD, int> t in LinS.CangjinggeList)
            {
                if (t.Count > 0) AddCailiao(CailiaoFun.GO.SCCailiaoD(t.Data.ZKey, EnumItemType.Canye, t.Count));
            }
            foreach (TupleSP<RenD, int> t in LinS.YingxiongpList)
            {
                if (t.Count > 0) AddCailiao(CailiaoFun.GO.SCCailiaoD(t.Data.ZKey, EnumItemType.DiziSuipian, t.Count));
            }
        }

        OnGrid KongGrid()
        {
            foreach (OnGrid g in _wpGridList)
            {
                // Returns the first grid that is both empty and unlocked, or null when the
                // warehouse is full, in which case the callers add nothing.
                if (!g.IsHaveWupin && !g.IsLocked) return g;
            }
            return null;
        }

        void AddCailiao(CailiaoD CoD)
        {
            OnGrid g = KongGrid();
            if (g != null) g.ZInit(CoD);
        }

        /// <summary>
        /// 新得装备放进第一个空格（已在 LinS.EquipList 中）。
        /// </summary>
        public void AddEquip(EquipD CoD)
        {
            OnGrid g = KongGrid();
            // Only the display is changed; the caller must already have added the item to
            // LinS.EquipList, or the next FillWupin will drop it.
            if (g != null) g.ZInit(CoD);
        }

        /// <summary>
        /// 装备被穿走（已从 LinS.EquipList 移除，换下的已加入）：按 LinS 重排仓库。
        /// </summary>
        public void UseOneEquip(EquipD CoD)
        {
            // The argument is not used. The whole warehouse is redrawn from LinS, so it has to be
            // up to date before this call.
            FillWupin();
        }

        /// <summary>仓库面板开关。</summary>
        public void ShowWupin(bool CoIsShow)
        {
            WupinOB.SetActive(CoIsShow);
        }

        /// <summary>点了仓库里的装备。</summary>
        public void JieshouBtnOnGrid(int CoGridNum, EquipD CoD)
        {
            ShowEquip(CoD, true);
        }

        /// <summary>点了仓库里的材料。</summary>
        public void JieshouBtnOnGrid(int CoGridNum, CailiaoD CoD)
        {
            ShowCailiao(CoD, true);
        }

        int JianzhuLevel(EnumJianzhu CoJ)
        {
            int l;
            // A building with no entry counts as level 0.
            return LinS.JianzhuLevelDic.TryGetValue(CoJ, out l) ? l : 0;
        }

        //复制格子：先以未激活的模板复制，命名后再激活（OnCJGrid 在 Awake 里读名字）
        GameObject SCGrid(GameObject CoMoban, Transform CoParent, string CoName)
        {
            // The template's own active state is saved and put back, so copying leaves the
            // template as it was.
            bool act = CoMoban.activeSelf;
            CoMoban.SetActive(false);
            GameObject ob = Instantiate(CoMoban, CoParent);
            CoMoban.SetActive(act);
            ob.name = CoName;
            ob.SetActive(true);
            return ob;
        }
        #endregion

        #region 藏经阁
        /// <summary>
        /// 生成（CoIsFirst 时重建）藏经阁格子，按藏经阁等级开锁。
        /// </summary>
        public void CJSCGrid(bool CoIsFirst)
        {
            if (CoIsFirst || _cjGridList.Count == 0)
            {
                foreach (OnCJGrid g in _cjGridList)
                {
                    if (g != null) Destroy(g.gameObject);
                }
                _cjGridList.Clear();
                for (int i = 0; i < CJGridCount; i++)
                {
                    _cjGridList.Add(SCGrid(CJGridOne, CJParentTS, "Grid (" + i + ")").GetComponent<OnCJGrid>());
                }
            }
            // Example: library level 3 gives 10 + 5 × 3 = 25 open grids out of 60. No entry gives
            // 10.
            int open = System.Math.Min(CJGridCount, 10 + 5 * JianzhuLevel(EnumJianzhu.Cangjing));
            for (int i = 0; i < _cjGridList.Count; i++)
            {
                _cjGridList[i].SetOpen(i < open);
                _cjGridList[i].SetFirst();
            }
        }

        /// <summary>
        /// 藏经阁显示已收录的某类武功，完成后置 IsDengluDataOK。
        /// </summary>
        public void CJSCSkill(EnumSkillType CoType)
        {
            // Stored before filling, so CailiaoOver can redraw the same tab later.
            _nowCJType = CoType;
            foreach (OnCJGrid g in _cjGridList)
            {
                g.SetFirst();
            }
            int n = 0;
            foreach (TupleSP<SkillD, int> t in LinS.CangjinggeList)
            {
                // Only collected skills (count -1) of the chosen type get a grid; skills still
                // being gathered as pages are not listed.
                if (t.Count != -1 || t.Data.Type != CoType) continue;
                while (n < _cjGridList.Count && _cjGridList[n].IsLocked) n++;
                // Locked grids are skipped by the loop above; once none are left, the remaining
                // collected skills of this type are not shown.
                if (n >= _cjGridList.Count) break;
                _cjGridList[n].ZInit(t.Data);
                n++;
            }
            // Set here as well, because login setup also waits for the library to be drawn.
            LinS.IsDengluDataOK = true;
        }

        /// <summary>
        /// 藏经阁分类页签（按钮传 EnumSkillType 的数值）。
        /// </summary>
        public void TGCJType(int CoI)
        {
            AudioController.Play("Button2");
            CJSCSkill((EnumSkillType)CoI);
        }

        /// <summary>藏经阁面板开关。</summary>
        public void ShowCJ(bool CoIsShow)
        {
            CJOB.SetActive(CoIsShow);
        }

        /// <summary>点了藏经阁里的武功。</summary>
        public void JieshouSkillBtn(SkillD CoD)
        {
            ShowSkill(CoD, true);
        }

        /// <summary>
        /// 武功详情里的"参悟"按钮：选一位弟子来参悟。
        /// </summary>
        public void BtnCanwu()
        {
            AudioController.Play("Button1");
            // The chooser is driven through LinS: JieshouChooseDizi reads DiziToString and sends
            // the study request for DiziToSkillD.
            LinS.DiziToSkillD = _nowSkill;
            LinS.DiziToString = "Canwu";
            ShowChooseDizi(true);
        }
        #endregion

        #region 物品操作
        /// <summary>
        /// 分解当前仓库装备（1013），得灵晶。
        /// </summary>
        public void BtnFenjie()
        {
            AudioController.Play("Button1");
            // Only warehouse equipment can be decomposed; for a worn item the button does nothing.
            if (_nowEquip == null || !_nowEquipInCK)
            {
                return;
            }
            ActionParam ap = new ActionParam();
            // The item is copied before sending, because the player may open another item before
            // the reply arrives.
            _czEquip = _nowEquip;
            ap["ZKey"] = _czEquip.ZKey;
            ap["Level"] = _czEquip.Level;
            Net.Instance.Send(1013, OnFenjieCB, ap, true);
        }

        void OnFenjieCB(ActionResult actionResult)
        {
            if (Fanhui(actionResult) != (int)EnumSF.Success)
            {
                return;
            }
            // The item is removed by reference, then the grids are redrawn from the updated list.
            LinS.EquipList.Remove(_czEquip);
            FillWupin();
            // The gain is worked out before the total is overwritten. Example: 100 locally and 130
            // in the reply shows 30. Swapping the two lines would always show 0.
            ShowTishi("分解获得灵晶" + (actionResult.Get<int>("Lingjing") - LinS.Lingjing), EnumTishiType.Putong);
            LinS.Lingjing = actionResult.Get<int>("Lingjing");
            // The details panel is closed only if it still shows the decomposed item.
            if (_nowEquip == _czEquip)
            {
                _nowEquip = null;
                OnShowItem.gameObject.SetActive(false);
            }
            RefreshData();
        }

        /// <summary>
        /// 按品质批量分解（1017）：白、绿、青三档，各有十分钟冷却。
        /// </summary>
        public void BtnPLFenjie(int CoPinzhiI)
        {
            AudioController.Play("Button1");
            EnumPinzhi p = (EnumPinzhi)CoPinzhiI;
            // Only the white, green and cyan tiers can be bulk decomposed; any other value returns
            // silently.
            if (p != EnumPinzhi.White && p != EnumPinzhi.Green && p != EnumPinzhi.Cyan)
            {
                return;
            }
            System.DateTime last = p == EnumPinzhi.White ? LinS.PLFenjieWhite : (p == EnumPinzhi.Green ? LinS.PLFenjieGreen : LinS.PLFenjieCyan);
            // Each tier has its own ten-minute cooldown in local time. Example: last run at 10:00,
            // now 10:07, so 7 minutes have passed, which is under 10, and the request is refused.
            if ((System.DateTime.Now - last).TotalMinutes < 10)
            {
                ShowTishi("批量分解冷却中，请稍后再试", EnumTishiType.Xitong);
                return;
            }
            // Checked locally so that no request is sent when the warehouse has nothing of this
            // tier.
            if (!LinS.EquipList.Exists(e => e.Pinzhi == p))
            {
                ShowTishi("仓库中没有此品质的装备", EnumTishiType.Xitong);
                return;
            }
            // Kept for OnPLFenjieCB, which stamps the cooldown and removes items of this tier.
            _fenjiePinzhi = CoPinzhiI;
            ActionParam ap = new ActionParam();
            ap["PinzhiI"] = CoPinzhiI;
            Net.Instance.Send(1017, OnPLFenjieCB, ap, true);
        }

        void OnPLFenjieCB(ActionResult actionResult)
        {
            int f = Fanhui(actionResult);
            if (f == 2)
            {
                // Code 2 only adds a tip; the Success check below still ends the callback.
                ShowTishi("没有可以分解的装备", EnumTishiType.Xitong);
            }
            if (f != (int)EnumSF.Success)
            {
                return;
            }
            EnumPinzhi p = (EnumPinzhi)_fenjiePinzhi;
            // The cooldown starts only after a successful reply, so a refused request can be
            // retried at once.
            if (p == EnumPinzhi.White) LinS.PLFenjieWhite = System.DateTime.Now;
            if (p == EnumPinzhi.Green) LinS.PLFenjieGreen = System.DateTime.Now;
            if (p == EnumPinzhi.Cyan) LinS.PLFenjieCyan = System.DateTime.Now;
            // Every local item of that tier is removed, matching the server's bulk operation,
            // before the grids are redrawn.
            LinS.EquipList.RemoveAll(e => e.Pinzhi == p);
            FillWupin();
            ShowTishi("分解获得灵晶" + (actionResult.Get<int>("Lingjing") - LinS.Lingjing), EnumTishiType.Putong);
            LinS.Lingjing = actionResult.Get<int>("Lingjing");
            RefreshData();
        }

        /// <summary>
        /// 强化当前装备：仓库里的用 1014，穿在身上的用 1055；耗银票与铁矿（武器）或皮革（衣甲）。
        /// </summary>
        public void BtnQianghua()
        {
            AudioController.Play("Button1");
            if (_nowEquip == null)
            {
                return;
            }
            // Level 15 is the cap; no request is sent at or above it.
            if (_nowEquip.Level >= 15)
            {
                ShowTishi("已经强化到最高等级", EnumTishiType.Xitong);
                return;
            }
            _czEquip = _nowEquip;
            _czInCK = _nowEquipInCK;
            ActionParam ap = new ActionParam();
            ap["ZKey"] = _czEquip.ZKey;
            ap["Level"] = _czEquip.Level;
            // Warehouse items use 1014. Worn items use 1055 and also send the wearer's key, and
            // nothing is sent when no wearer is found.
            if (_czInCK)
            {
                Net.Instance.Send(1014, OnQianghuaCB, ap, true);
                return;
            }
            RenD ren = GetEquipRen(_czEquip);
            if (ren == null)
            {
                return;
            }
            ap["RenZKey"] = RenKey(ren);
            Net.Instance.Send(1055, OnQianghuaCB, ap, true);
        }

        void OnQianghuaCB(ActionResult actionResult)
        {
            if (Fanhui(actionResult) != (int)EnumSF.Success)
            {
                return;
            }
            LinS.Yinpiao = actionResult.Get<int>("Yinpiao");
            // The server returns the total of the resource that was spent: leather for armor, iron
            // ore for anything else.
            if (_czEquip.Type == EnumItemType.Armor)
            {
                LinS.Pige = actionResult.Get<int>("Ziyuan");
            }
            else
            {
                LinS.Tiekuang = actionResult.Get<int>("Ziyuan");
            }
            EquipFun.GO.AddEquipDLevel(_czEquip);
            AudioController.Play("LevelUp");
            ShowTishi(_czEquip.Name + "强化到" + _czEquip.Level + "级", EnumTishiType.Putong);
            // The wearer, if any, has their stats recomputed, because the item's level feeds into
            // them; an open disciple panel is redrawn.
            RenD ren = GetEquipRen(_czEquip);
            if (ren != null)
            {
                RenFun.GO.RefreshRenD(ren, 1f);
                if (OnShowDizi.gameObject.activeSelf) OnShowDizi.ZInit(ren);
            }
            // The details are redrawn only if they still show this item; another item opened in
            // the meantime stays as it is.
            if (_nowEquip == _czEquip && OnShowItem.gameObject.activeSelf)
            {
                OnShowItem.ZInit(_czEquip, _czInCK);
            }
            RefreshData();
            // Newbie step 16 and the daily strengthen counter are both credited after each
            // successful strengthen.
            WanchengNewbie(16);
            MeiriAdd(EnumMeiriT.Qianghua);
        }

        //找穿着这件装备的人
        RenD GetEquipRen(EquipD CoD)
        {
            // A copy is built so the leader can be put first without changing LinS.DiziList; items
            // are matched by reference.
            List<RenD> all = new List<RenD>(LinS.DiziList);
            if (RenFun.PlayerD != null) all.Insert(0, RenFun.PlayerD);
            return all.Find(r => r.ZBWeapon == CoD || r.ZBArmor == CoD);
        }

        /// <summary>
        /// 合成当前材料（1015）：残页凑够收录武功，碎片凑够收录人物；回来的 Count 为新数量，-1 即已收录。
        /// </summary>
        public void BtnCailiaoHecheng()
        {
            AudioController.Play("Button1");
            // Only scroll pages and disciple shards can be merged; other material types leave the
            // button without effect.
            if (_nowCailiao == null || (_nowCailiao.Type != EnumItemType.Canye && _nowCailiao.Type != EnumItemType.DiziSuipian))
            {
                return;
            }
            // The required count depends on quality. Example: need 10 but only 7 held shows
            // "需要10个" and sends nothing.
            int need = ZFun.GO.GetPinzhiNeedCount(_nowCailiao.ValuePinzhi);
            if (_nowCailiao.Count < need)
            {
                ShowTishi("数量不足，需要" + need + "个", EnumTishiType.Xitong);
                return;
            }
            _czCailiao = _nowCailiao;
            // The required count is sent as Count, so a merge uses exactly that many pieces.
            Net.Instance.Send(1015, OnHechengCB, CailiaoParam(need), true);
        }

        /// <summary>
        /// 使用当前秘籍或弟子传记（1016）：收录其武功或人物。
        /// </summary>
        public void BtnCailiaoShiyong()
        {
            AudioController.Play("Button1");
            // Only manuals and disciple biographies can be used; each use sends a count of 1.
            if (_nowCailiao == null || (_nowCailiao.Type != EnumItemType.Book && _nowCailiao.Type != EnumItemType.Dizi))
            {
                return;
            }
            _czCailiao = _nowCailiao;
            Net.Instance.Send(1016, OnShiyongCB, CailiaoParam(1), true);
        }

        ActionParam CailiaoParam(int CoCount)
        {
            ActionParam ap = new ActionParam();
            ap["ZKey"] = _czCailiao.ValueZKey;
            ap["Count"] = CoCount;
            // The type is sent as its enum name, not its number.
            ap["Type"] = _czCailiao.Type.ToString();
            return ap;
        }

        void OnHechengCB(ActionResult actionResult)
        {
            if (Fanhui(actionResult) == (int)EnumSF.Success)
            {
                int count = actionResult.Get<int>("Count");
                // Count is the new stock after the merge. When it is -1 the skill or person has
                // been collected, and only then is the collected tip shown.
                SetCailiaoCount(_czCailiao, count);
                if (count == -1)
                {
                    ShowTishi("成功收录" + _czCailiao.ValueName, EnumTishiType.Zhongyao);
                }
                CailiaoOver();
            }
        }

        void OnShiyongCB(ActionResult actionResult)
        {
            if (Fanhui(actionResult) == (int)EnumSF.Success)
            {
                // Using a manual or biography always collects it, so the count is set to -1
                // without reading the reply.
                SetCailiaoCount(_czCailiao, -1);
                ShowTishi("成功收录" + _czCailiao.ValueName, EnumTishiType.Zhongyao);
                CailiaoOver();
            }
        }

        //残页、秘籍记在藏经阁，碎片、传记记在英雄谱
        void SetCailiaoCount(CailiaoD CoD, int CoCount)
        {
            if (CoD.Type == EnumItemType.Canye || CoD.Type == EnumItemType.Book)
            {
                // Adding 0 and then looking up the entry by key sets its count to the exact value
                // from the server instead of adding to it.
                ZFun.GO.CangjinggeAdd(CoD.ValueZKey, 0);
                LinS.CangjinggeList.Find(x => x.Data.ZKey == CoD.ValueZKey).Count = CoCount;
            }
            else
            {
                // YingxiongpAdd returns the entry, so its count is set directly to the server
                // value.
                ZFun.GO.YingxiongpAdd(CoD.ValueZKey, 0).Count = CoCount;
            }
        }

        void CailiaoOver()
        {
            // The details close only if they still show the material that was consumed.
            if (_nowCailiao == _czCailiao)
            {
                _nowCailiao = null;
                OnShowItem.gameObject.SetActive(false);
            }
            FillWupin();
            // The library is redrawn only if its grids were already built, since a collected skill
            // changes what it lists.
            if (_cjGridList.Count > 0)
            {
                CJSCSkill(_nowCJType);
            }
        }
        #endregion

        #region 选择弟子
        /// <summary>选人面板开关；打开时重新列出未行动的人。</summary>
        public void ShowChooseDizi(bool CoIsShow)
        {
            // Switching off first means a call while the panel is already open still goes through
            // deactivation and activation, so the list is rebuilt as on a fresh open.
            OnChooseDZZJ.gameObject.SetActive(false);
            if (CoIsShow)
            {
                OnChooseDZZJ.gameObject.SetActive(true);
            }
        }

        /// <summary>刷新选人列表。</summary>
        public void RefreshChooseDizi()
        {
            // The list is refreshed only while the panel is shown in the hierarchy.
            if (OnChooseDZZJ.gameObject.activeInHierarchy)
            {
                OnChooseDZZJ.RefreshList();
            }
        }

        /// <summary>
        /// 选中了一人，按 LinS.DiziToString 决定做什么。
        /// </summary>
        public void JieshouChooseDizi(RenD CoD)
        {
            // Person and mode are captured now, because the callbacks run later and
            // LinS.DiziToString may have changed by then.
            _nowRenD = CoD;
            _nowDiziTo = LinS.DiziToString;
            ActionParam ap = new ActionParam();
            // The leader is sent as "Player"; every other person is sent by ZKey.
            ap["RenZKey"] = RenKey(CoD);
            switch (LinS.DiziToString)
            {
                // Entering a location is handled on the client and sends no request; the chooser
                // closes before Jianghu takes over.
                case "EnterJHDidian":
                    ShowChooseDizi(false);
                    if (Jianghu != null) Jianghu.JieshouEnterDidian(CoD);
                    break;
                case "GaiZhiwu":
                    // The leader cannot take a post; the chooser stays open so another person can
                    // be picked.
                    if (CoD.IsPlayer)
                    {
                        ShowTishi("掌门不能兼任其他职务", EnumTishiType.Xitong);
                        return;
                    }
                    ap["Zhiwu"] = (int)LinS.DiziToZhiwu;
                    Net.Instance.Send(1026, OnGaiZhiwuCB, ap, true);
                    break;
                // Odd jobs, mining and hunting share OnZiyuanCB, which tells them apart by the
                // mode saved in _nowDiziTo.
                case "Dagong":
                    Net.Instance.Send(1022, OnZiyuanCB, ap, true);
                    break;
                case "Kuangchang":
                    Net.Instance.Send(1023, OnZiyuanCB, ap, true);
                    break;
                case "Shoulie":
                    Net.Instance.Send(1024, OnZiyuanCB, ap, true);
                    break;
                case "Lilian":
                    Net.Instance.Send(1025, OnLilianCB, ap, true);
                    break;
                case "Yanwu":
                    // Training builds a fresh XYXInfo for this person and starts the mini-game at
                    // YanwuNandu; scoring happens in XYXFanhui.
                    ShowChooseDizi(false);
                    LinS.XYXInfo = new XYXInfo();
                    LinS.XYXInfo.Type = EnumXYXType.Yanwu;
                    LinS.XYXInfo.EnterRen = CoD;
                    EnterXYX(YanwuNandu);
                    break;
                case "Canwu":
                    SkillD s = LinS.DiziToSkillD;
                    _nowCanwuSkill = s;
                    // A known skill or a full skill list ends the pick with a tip and leaves the
                    // chooser open.
                    if (CoD.SkillList.Exists(x => x.ZKey == s.ZKey))
                    {
                        ShowTishi(CoD.Name + "已经会这门武功了", EnumTishiType.Xitong);
                        return;
                    }
                    if (CoD.SkillList.Count >= CoD.SkillLimit)
                    {
                        ShowTishi(CoD.Name + "的武功已经学满了", EnumTishiType.Xitong);
                        return;
                    }
                    ap["CanwuSkillZKey"] = s.ZKey;
                    ap["XishuS"] = s.Type.ToString();
                    // The person's skill limit is sent with the request.
                    ap["Rongliang"] = CoD.SkillLimit;
                    Net.Instance.Send(1020, OnCanwuCB, ap, true);
                    break;
            }
        }

        void OnGaiZhiwuCB(ActionResult actionResult)
        {
            if (Fanhui(actionResult) != (int)EnumSF.Success)
            {
                return;
            }
            string key = RenKey(_nowRenD);
            // The list is padded with "-1" up to the number that EnumZhiwu.None converts to, so
            // the index write below stays in range. Example: None = 5 and 2 entries means 3 "-1"
            // entries are added.
            while (LinS.ZhiwuList.Count < (int)EnumZhiwu.None)
            {
                LinS.ZhiwuList.Add("-1");
            }
            // 一人一职
            for (int i = 0; i < LinS.ZhiwuList.Count; i++)
            {
                // Any post the person held before is cleared first, so assigning the new post
                // never leaves them holding two.
                if (LinS.ZhiwuList[i] == key) LinS.ZhiwuList[i] = "-1";
            }
            LinS.ZhiwuList[(int)LinS.DiziToZhiwu] = key;
            ShowChooseDizi(false);
            if (IsZai(Menpai)) Menpai.RefreshZhiwu();
            ShowTishi(_nowRenD.Name + "就任新职", EnumTishiType.Putong);
            WanchengNewbie(10);
        }

        void OnZiyuanCB(ActionResult actionResult)
        {
            if (!XingdongOK(actionResult))
            {
                return;
            }
            // The reply holds the new total of whichever resource the job produced; Tup records
            // old against new before it is overwritten.
            int z = actionResult.Get<int>("Ziyuan");
            List<TupleJiesuan<string, int, int, bool>> l = new List<TupleJiesuan<string, int, int, bool>>();
            string desc;
            switch (_nowDiziTo)
            {
                case "Dagong":
                    Tup(l, "铜钱", LinS.Tongqian, z);
                    LinS.Tongqian = z;
                    desc = _nowRenD.Name + "在酒馆打工归来";
                    MeiriAdd(EnumMeiriT.Dagong);
                    WanchengNewbie(11);
                    break;
                case "Kuangchang":
                    Tup(l, "铁矿", LinS.Tiekuang, z);
                    LinS.Tiekuang = z;
                    desc = _nowRenD.Name + "在矿场采矿归来";
                    MeiriAdd(EnumMeiriT.Caikuang);
                    break;
                // Any mode other than odd jobs and mining is treated as hunting.
                default:
                    Tup(l, "皮革", LinS.Pige, z);
                    LinS.Pige = z;
                    desc = _nowRenD.Name + "狩猎归来";
                    MeiriAdd(EnumMeiriT.Shoulie);
                    break;
            }
            // The settlement background is picked by the person's gender; every chooser action
            // follows the same pattern.
            XingdongOver(_nowRenD, l, desc, _nowRenD.IsMan ? EnumJiesuanRen.NanFuwu : EnumJiesuanRen.NvFuwu);
        }

        void OnLilianCB(ActionResult actionResult)
        {
            if (!XingdongOK(actionResult))
            {
                return;
            }
            List<TupleJiesuan<string, int, int, bool>> l = new List<TupleJiesuan<string, int, int, bool>>();
            Tup(l, "研究点", LinS.Yanjiudian, actionResult.Get<int>("Yanjiudian"));
            Tup(l, "声望", LinS.MenpaiEXP, actionResult.Get<int>("Shengwang"));
            LinS.Yanjiudian = actionResult.Get<int>("Yanjiudian");
            LinS.MenpaiEXP = actionResult.Get<int>("Shengwang");
            // Reputation is stored first so the sect level can be worked out again from the new
            // value.
            LinS.MenpaiLevel = ZFun.GO.GetMenpaiLevel();
            MeiriAdd(EnumMeiriT.Lilian);
            WanchengNewbie(12);
            XingdongOver(_nowRenD, l, _nowRenD.Name + "行走江湖历练归来", _nowRenD.IsMan ? EnumJiesuanRen.NanXiulian : EnumJiesuanRen.NvXiulian);
        }

        void OnCanwuCB(ActionResult actionResult)
        {
            if (Fanhui(actionResult) != (int)EnumSF.Success)
            {
                return;
            }
            SkillD s = _nowCanwuSkill;
            List<TupleJiesuan<string, int, int, bool>> l = new List<TupleJiesuan<string, int, int, bool>>();
            Tup(l, "研究点", LinS.Yanjiudian, actionResult.Get<int>("Yanjiudian"));
            LinS.Yanjiudian = actionResult.Get<int>("Yanjiudian");
            // The new skill is added at level 1 and the person's stats are recomputed before the
            // settlement is shown.
            _nowRenD.SkillList.Add(SkillFun.GO.SCSkillD(s.ZKey, 1));
            RenFun.GO.RefreshRenD(_nowRenD, 1f);
            ShowChooseDizi(false);
            if (s.Type == EnumSkillType.Qinggong)
            {
                // Only studying a light-foot skill completes newbie step 1.
                WanchengNewbie(1);
            }
            XingdongOver(_nowRenD, l, _nowRenD.Name + "参悟了" + s.Name, _nowRenD.IsMan ? EnumJiesuanRen.NanXiulian : EnumJiesuanRen.NvXiulian);
        }

        //打工类回复：2 为今日已行动
        bool XingdongOK(ActionResult CoAR)
        {
            // A code of 2 shows the already-acted tip; only Success lets the callback go on.
            int f = Fanhui(CoAR);
            if (f == 2)
            {
                ShowTishi("该弟子今日已经完成行动", EnumTishiType.Xitong);
            }
            return f == (int)EnumSF.Success;
        }

        //记为已行动，展示结果
        void XingdongOver(RenD CoD, List<TupleJiesuan<string, int, int, bool>> CoList, string CoDes, EnumJiesuanRen CoRen, List<EquipD> CoEquip = null, List<CailiaoD> CoCailiao = null)
        {
            string key = RenKey(CoD);
            // The person is marked as having acted once; marking them again adds nothing.
            if (!LinS.HaveXingdongL.Contains(key))
            {
                LinS.HaveXingdongL.Add(key);
            }
            ShowJiesuan(CoList, CoDes, CoRen, CoEquip, CoCailiao);
            // Data is refreshed after the settlement opens, so the screens underneath show the new
            // totals.
            RefreshData();
        }
        #endregion

        #region 战斗
        /// <summary>
        /// 进入战斗：收起当前界面，打开战斗场景（按 LinS.FightInfo）。
        /// </summary>
        public void EnterFight()
        {
            // IsInFight is set before the screens are hidden, so the music loop stops choosing
            // tracks during the battle.
            LinS.IsInFight = true;
            KaiguanJiemian(false);
            // 每场战斗复制一份战斗场景（上一场的模型、行动序号不带入），复制体 Awake 时登记为 FightScene
            if (_fightMuban == null)
            {
                // On the first battle FightScene still points to the Inspector object, which from
                // then on serves as the template.
                _fightMuban = FightScene;
            }
            if (_fightOB != null)
            {
                Destroy(_fightOB);
            }
            // The copy is placed under the same parent as the template; once activated it
            // registers itself as FightScene.
            _fightOB = Instantiate(_fightMuban.gameObject, _fightMuban.transform.parent);
            _fightOB.SetActive(true);
        }

        /// <summary>
        /// 战斗结束：回到原界面，按战斗类型上报结果，结算奖励。
        /// </summary>
        public void FightHui()
        {
            FightInfo fi = LinS.FightInfo;
            // FightScene is the battle copy at this point; it is hidden and destroyed, and
            // FightScene is pointed back at the template.
            FightScene.gameObject.SetActive(false);
            if (_fightOB != null)
            {
                Destroy(_fightOB);
                _fightOB = null;
                FightScene = _fightMuban;
            }
            LinS.IsInFight = false;
            KaiguanJiemian(true);
            // The newbie guide is shown again unless LinS.NewbieI is 99.
            if (LinS.NewbieI != 99)
            {
                ShowNewbieZY(true);
            }
            // A track is picked at once, without waiting up to two seconds for the loop.
            BoBG();

            ActionParam ap = new ActionParam();
            ap["IsWin"] = fi.IsPlayerWin ? 1 : 0;
            // 江湖中的战斗：进入地点的那位弟子
            if (fi.FightType != EnumFightType.LunjianTZ && fi.FightType != EnumFightType.Jianghul)
            {
                // Battles in the world are reported for the disciple who entered the location;
                // ranked challenges and the world road are not.
                ap["RenZKey"] = RenKey(LinS.InJHDiziD);
            }
            int id = 0;
            switch (fi.FightType)
            {
                case EnumFightType.Qingjiao:
                    id = 1081;
                    // An empty key is sent when the enemy list is empty.
                    ap["QingjiaoRenZKey"] = fi.DList.Count > 0 ? fi.DList[0].ZKey : string.Empty;
                    break;
                case EnumFightType.Lueduo:
                    id = 1083;
                    ap["Menpai"] = fi.JHRenD.Menpai.ToString();
                    break;
                case EnumFightType.Tiguan:
                    id = 1084;
                    ap["Menpai"] = fi.JHRenD.Menpai.ToString();
                    break;
                case EnumFightType.ShiliTask:
                    id = 1085;
                    ap["Shili"] = (int)LinS.ShiliTask;
                    break;
                case EnumFightType.Jisha:
                    id = 1086;
                    // Level 1 is sent when there are no enemies.
                    ap["Level"] = fi.DList.Count > 0 ? fi.DList[0].Level : 1;
                    ap["IsBoss"] = fi.IsJishaBoss ? 1 : 0;
                    break;
                case EnumFightType.ZhuxianTask:
                    id = 1087;
                    ap["ZhuxianZKey"] = fi.ZhuxianZKey;
                    break;
                case EnumFightType.LunjianTZ:
                    id = 1088;
                    break;
                case EnumFightType.Jianghul:
                    // 江湖路只在胜利时上报
                    id = fi.IsPlayerWin ? 1089 : 0;
                    break;
            }
            // With id 0, whether from a lost world road battle or an unlisted type, nothing is
            // sent and a lost battle only shows a tip.
            if (id == 0)
            {
                if (!fi.IsPlayerWin) ShowTishi("战斗失败", EnumTishiType.Putong);
                return;
            }
            Net.Instance.Send(id, OnFightHuiCB, ap, true);
        }

        void OnFightHuiCB(ActionResult actionResult)
        {
            if (Fanhui(actionResult) != (int)EnumSF.Success)
            {
                return;
            }
            FightInfo fi = LinS.FightInfo;
            bool win = fi.IsPlayerWin;
            bool isJH = fi.FightType != EnumFightType.LunjianTZ && fi.FightType != EnumFightType.Jianghul;
            // Battles in the world reward the disciple who entered. Ranked challenges and the
            // world road reward the leader, or fall back to that disciple when PlayerD is null.
            RenD ren = isJH || RenFun.PlayerD == null ? LinS.InJHDiziD : RenFun.PlayerD;
            List<TupleJiesuan<string, int, int, bool>> l = new List<TupleJiesuan<string, int, int, bool>>();
            List<EquipD> el = new List<EquipD>();
            List<CailiaoD> cl = new List<CailiaoD>();
            string desc = win ? "战斗胜利" : "战斗失败";
            EnumJiesuanRen bg = ren.IsMan ? EnumJiesuanRen.NanPutong : EnumJiesuanRen.NvPutong;
            switch (fi.FightType)
            {
                case EnumFightType.Qingjiao:
                    AddCanye(cl, actionResult.Get<string>("CanyeZKey"), actionResult.Get<int>("CanyeCount"));
                    if (win) WanchengNewbie(20);
                    break;
                case EnumFightType.Lueduo:
                    // Raiding always yields one scroll page; the other battle types take the count
                    // from the reply.
                    AddCanye(cl, actionResult.Get<string>("CanyeZKey"), 1);
                    SetHaogan(l, fi.JHRenD.Menpai, actionResult.Get<int>("HaoganI"));
                    SetZiyuan(l, actionResult, true);
                    SetRenEXP(l, ren, actionResult.Get<int>("EXP"));
                    break;
                case EnumFightType.Tiguan:
                    AddCanye(cl, actionResult.Get<string>("CanyeZKey"), actionResult.Get<int>("CanyeCount"));
                    SetHaogan(l, fi.JHRenD.Menpai, actionResult.Get<int>("HaoganI"));
                    SetRenEXP(l, ren, actionResult.Get<int>("EXP"));
                    break;
                case EnumFightType.ShiliTask:
                    SetHaogan(l, LinS.ShiliTask, actionResult.Get<int>("HaoganI"));
                    SetZiyuan(l, actionResult, true);
                    Tup(l, "声望", LinS.MenpaiEXP, actionResult.Get<int>("Shengwang"));
                    LinS.MenpaiEXP = actionResult.Get<int>("Shengwang");
                    LinS.MenpaiLevel = ZFun.GO.GetMenpaiLevel();
                    if (win)
                    {
                        // A won faction task is cleared, so the same task cannot be reported
                        // again.
                        LinS.ShiliTask = EnumNPCMenpai.None;
                        WanchengNewbie(18);
                        MeiriAdd(EnumMeiriT.Task);
                    }
                    break;
                case EnumFightType.Jisha:
                    SetRenEXP(l, ren, actionResult.Get<int>("EXP"));
                    Tup(l, "铜钱", LinS.Tongqian, actionResult.Get<int>("Tongqian"));
                    LinS.Tongqian = actionResult.Get<int>("Tongqian");
                    // Only hunt battles report dungeon fatigue and can drop up to two pieces of
                    // equipment.
                    LinS.FBPilaoI = actionResult.Get<int>("PilaoDu");
                    AddEquipKey(el, actionResult.Get<string>("Equip1"));
                    AddEquipKey(el, actionResult.Get<string>("Equip2"));
                    if (win) WanchengNewbie(5);
                    if (win && fi.IsJishaBoss) MeiriAdd(EnumMeiriT.Boss);
                    break;
                case EnumFightType.ZhuxianTask:
                    // A completed main-story stage is recorded once, and only on a win.
                    if (win && !LinS.ZhuxianOKList.Contains(fi.ZhuxianZKey))
                    {
                        LinS.ZhuxianOKList.Add(fi.ZhuxianZKey);
                    }
                    AddSuipian(cl, actionResult.Get<string>("DiziZKey"), actionResult.Get<int>("DiziCount"));
                    AddCanye(cl, actionResult.Get<string>("SkillZKey"), actionResult.Get<int>("SkillCount"));
                    if (win) WanchengNewbie(17);
                    break;
                case EnumFightType.LunjianTZ:
                    Tup(l, "段位分", LinS.DWFen, actionResult.Get<int>("NowDWFen"));
                    LinS.DWFen = actionResult.Get<int>("NowDWFen");
                    if (win) WanchengNewbie(21);
                    MeiriAdd(EnumMeiriT.Lunjian);
                    break;
                case EnumFightType.Jianghul:
                    SetZiyuan(l, actionResult, false);
                    LinS.JHLInt = actionResult.Get<int>("JHLInt");
                    WanchengNewbie(22);
                    MeiriAdd(EnumMeiriT.Jianghulu);
                    break;
            }
            // 请教、掠夺、踢馆算作该弟子今日的行动
            string key = RenKey(ren);
            // Asking for teaching, raiding and challenging a school use up the person's action for
            // the day; other battle types do not.
            bool isXingdong = fi.FightType == EnumFightType.Qingjiao || fi.FightType == EnumFightType.Lueduo || fi.FightType == EnumFightType.Tiguan;
            if (isXingdong && !LinS.HaveXingdongL.Contains(key))
            {
                LinS.HaveXingdongL.Add(key);
            }
            // Rewards are passed to ShowJiesuan, which adds them directly if no settlement screen
            // is registered.
            ShowJiesuan(l, desc, bg, el, cl);
            RefreshData();
        }

        //资源总数（服务器值覆盖本地）
        void SetZiyuan(List<TupleJiesuan<string, int, int, bool>> CoL, ActionResult CoAR, bool CoIsKuang)
        {
            // Copper and research points are always updated. The flag then picks iron ore and
            // leather (true) or experience points and hero tokens (false), each recorded by Tup
            // before being overwritten.
            Tup(CoL, "铜钱", LinS.Tongqian, CoAR.Get<int>("Tongqian"));
            Tup(CoL, "研究点", LinS.Yanjiudian, CoAR.Get<int>("Yanjiudian"));
            LinS.Tongqian = CoAR.Get<int>("Tongqian");
            LinS.Yanjiudian = CoAR.Get<int>("Yanjiudian");
            if (CoIsKuang)
            {
                Tup(CoL, "铁矿", LinS.Tiekuang, CoAR.Get<int>("Tiekuang"));
                Tup(CoL, "皮革", LinS.Pige, CoAR.Get<int>("Pige"));
                LinS.Tiekuang = CoAR.Get<int>("Tiekuang");
                LinS.Pige = CoAR.Get<int>("Pige");
            }
            else
            {
                Tup(CoL, "阅历", LinS.Yueli, CoAR.Get<int>("Yueli"));
                Tup(CoL, "英雄令", LinS.Yingxiongling, CoAR.Get<int>("Yingxiongling"));
                LinS.Yueli = CoAR.Get<int>("Yueli");
                LinS.Yingxiongling = CoAR.Get<int>("Yingxiongling");
            }
        }

        void SetHaogan(List<TupleJiesuan<string, int, int, bool>> CoL, EnumNPCMenpai CoM, int CoHaogan)
        {
            int old;
            // TryGetValue leaves old at 0 when the faction has no entry, so a first change shows 0
            // as the old value.
            LinS.HaoganDic.TryGetValue(CoM, out old);
            Tup(CoL, "好感", old, CoHaogan);
            LinS.HaoganDic[CoM] = CoHaogan;
        }

        //人物经验总数，等级 = sqrt(EXP/50)
        void SetRenEXP(List<TupleJiesuan<string, int, int, bool>> CoL, RenD CoD, int CoEXP)
        {
            int oldLevel = CoD.Level;
            Tup(CoL, CoD.Name + "经验", CoD.EXP, CoEXP);
            CoD.EXP = CoEXP;
            // Example: EXP 1250 gives √25 = 5, so level 5. EXP 30 gives √0.6, which truncates to 0
            // and is raised to the minimum of 1. EXP 600000 gives about 109 and is capped at 100.
            CoD.Level = System.Math.Max(1, System.Math.Min(100, (int)System.Math.Sqrt(CoEXP / 50f)));
            if (CoD.Level != oldLevel)
            {
                // The level row has its flag set when the level rose; plain value rows from Tup
                // always have it cleared.
                CoL.Add(new TupleJiesuan<string, int, int, bool>(CoD.Name + "等级", oldLevel, CoD.Level, CoD.Level > oldLevel));
            }
            // Stats are recomputed after EXP and level change, so the detail panels show the new
            // values.
            RenFun.GO.RefreshRenD(CoD, 1f);
        }

        void AddCanye(List<CailiaoD> CoL, string CoKey, int CoCount)
        {
            // A zero count, an empty key or "None" adds nothing, so a reply without a drop leaves
            // the list unchanged.
            if (CoCount > 0 && CoKey.Length > 0 && CoKey != "None")
            {
                CoL.Add(CailiaoFun.GO.SCCailiaoD(CoKey, EnumItemType.Canye, CoCount));
            }
        }

        void AddSuipian(List<CailiaoD> CoL, string CoKey, int CoCount)
        {
            if (CoCount > 0 && CoKey.Length > 0 && CoKey != "None")
            {
                CoL.Add(CailiaoFun.GO.SCCailiaoD(CoKey, EnumItemType.DiziSuipian, CoCount));
            }
        }

        void AddEquipKey(List<EquipD> CoL, string CoKey)
        {
            if (CoKey.Length > 0 && CoKey != "None")
            {
                // Dropped equipment is created at level 1.
                CoL.Add(EquipFun.GO.SCEquip(CoKey, 1));
            }
        }
        #endregion

        #region 小游戏
        /// <summary>
        /// 进入小游戏（难度 1~10），类型与人物在 LinS.XYXInfo。
        /// </summary>
        public void EnterXYX(int CoNandu)
        {
            LinS.XYXNandu = CoNandu;
            // The score starts as the prefix plus 0. The mini-game rewrites it, and XYXFanhui
            // strips the prefix back off.
            LinS.XYXScore = "Nozuobi0";
            LinS.IsInXYX = true;
            KaiguanJiemian(false);
            if (_xyxOB != null)
            {
                Destroy(_xyxOB);
            }
            // The copy is placed under the template's parent; the template itself is never
            // activated here.
            _xyxOB = Instantiate(XYXGameManager.gameObject, XYXGameManager.transform.parent);
            _xyxOB.SetActive(true);
        }

        /// <summary>
        /// 离开小游戏：回到原界面，按类型上报分数（偷学 1082，演武 1021）。
        /// </summary>
        public void XYXFanhui()
        {
            if (_xyxOB != null)
            {
                Destroy(_xyxOB);
                _xyxOB = null;
            }
            LinS.IsInXYX = false;
            KaiguanJiemian(true);
            BoBG();
            int fen;
            // Example: "Nozuobi37" gives 37. If the rest is not a number, TryParse leaves fen at
            // 0.
            int.TryParse(LinS.XYXScore.Replace("Nozuobi", string.Empty), out fen);
            XYXInfo xi = LinS.XYXInfo;
            ActionParam ap = new ActionParam();
            ap["RenZKey"] = RenKey(xi.EnterRen);
            ap["XYXFen"] = fen;
            // Only stealing and training send a report; any other mini-game type ends here with
            // nothing sent.
            if (xi.Type == EnumXYXType.Touxue)
            {
                ap["TouxueRenZKey"] = xi.GuanxiRen.ZKey;
                Net.Instance.Send(1082, OnTouxueCB, ap, true);
            }
            else if (xi.Type == EnumXYXType.Yanwu)
            {
                Net.Instance.Send(1021, OnYanwuCB, ap, true);
            }
        }

        void OnTouxueCB(ActionResult actionResult)
        {
            if (Fanhui(actionResult) != (int)EnumSF.Success)
            {
                return;
            }
            XYXInfo xi = LinS.XYXInfo;
            List<TupleJiesuan<string, int, int, bool>> l = new List<TupleJiesuan<string, int, int, bool>>();
            List<CailiaoD> cl = new List<CailiaoD>();
            AddCanye(cl, actionResult.Get<string>("CanyeZKey"), 1);
            // HaoganJDI 为好感降低量
            EnumNPCMenpai m = xi.GuanxiJHRen.Menpai;
            int old;
            LinS.HaoganDic.TryGetValue(m, out old);
            // Example: favor 50 and a reduction of 8 stores 42.
            SetHaogan(l, m, old - actionResult.Get<int>("HaoganJDI"));
            // The description depends on whether a page dropped, that is, on whether AddCanye
            // added anything.
            string desc = cl.Count > 0 ? xi.EnterRen.Name + "偷学到了武功残页" : xi.EnterRen.Name + "一无所获";
            XingdongOver(xi.EnterRen, l, desc, xi.EnterRen.IsMan ? EnumJiesuanRen.NanQian : EnumJiesuanRen.NvQian, null, cl);
        }

        void OnYanwuCB(ActionResult actionResult)
        {
            if (Fanhui(actionResult) != (int)EnumSF.Success)
            {
                return;
            }
            RenD ren = LinS.XYXInfo.EnterRen;
            List<TupleJiesuan<string, int, int, bool>> l = new List<TupleJiesuan<string, int, int, bool>>();
            Tup(l, "研究点", LinS.Yanjiudian, actionResult.Get<int>("Yanjiudian"));
            LinS.Yanjiudian = actionResult.Get<int>("Yanjiudian");
            // 三门武功各加 AddExp
            int add = actionResult.Get<int>("AddExp");
            // Each of the three skills receives the same amount of EXP; keys the person does not
            // know are skipped.
            string[] keys = { actionResult.Get<string>("SZKey1"), actionResult.Get<string>("SZKey2"), actionResult.Get<string>("SZKey3") };
            foreach (string k in keys)
            {
                SkillD s = ren.SkillList.Find(x => x.ZKey == k);
                if (s == null)
                {
                    continue;
                }
                int oldLevel = s.Level;
                s.EXP += add;
                SkillFun.GO.RefreshSkillD(s);
                // A skill row is flagged as improved only when its level rose.
                l.Add(new TupleJiesuan<string, int, int, bool>(s.Name, oldLevel, s.Level, s.Level > oldLevel));
            }
            // The person's own EXP also grows by the same amount, and their level is worked out
            // again through SetRenEXP.
            SetRenEXP(l, ren, ren.EXP + add);
            MeiriAdd(EnumMeiriT.Yanwu);
            WanchengNewbie(3);
            XingdongOver(ren, l, ren.Name + "在演武场修炼归来", ren.IsMan ? EnumJiesuanRen.NanXiulian : EnumJiesuanRen.NvXiulian);
        }
        #endregion

        #region 工具
        //人物键：掌门为 "Player"
        string RenKey(RenD CoD)
        {
            return CoD.IsPlayer ? "Player" : CoD.ZKey;
        }

        void Tup(List<TupleJiesuan<string, int, int, bool>> CoL, string CoName, int CoFirst, int CoTo)
        {
            // Values that did not change produce no row, so a settlement lists only what changed.
            if (CoFirst != CoTo)
            {
                CoL.Add(new TupleJiesuan<string, int, int, bool>(CoName, CoFirst, CoTo, false));
            }
        }

        //结算界面；不在场时直接入账并提示
        void ShowJiesuan(List<TupleJiesuan<string, int, int, bool>> CoL, string CoDes, EnumJiesuanRen CoRen, List<EquipD> CoEquip = null, List<CailiaoD> CoCailiao = null)
        {
            if (OnJiesuan != null)
            {
                // 行数不超过结算界面的行
                int max = OnJiesuan.JiesuanOneList == null ? 0 : OnJiesuan.JiesuanOneList.Count;
                // Rows beyond the screen's slots are dropped. Example: 8 rows and 6 slots drops
                // the last 2; with no slot list, every row is dropped.
                if (CoL.Count > max)
                {
                    CoL.RemoveRange(max, CoL.Count - max);
                }
                OnJiesuan.ZInit(CoL, CoDes, CoRen, CoEquip, CoCailiao);
            }
            else
            {
                // Without a settlement screen the rewards are added here: equipment goes to the
                // list and grids, and pages or shards go to the library or hero book.
                foreach (EquipD e in CoEquip ?? new List<EquipD>())
                {
                    LinS.EquipList.Add(e);
                    AddEquip(e);
                }
                foreach (CailiaoD c in CoCailiao ?? new List<CailiaoD>())
                {
                    if (c.Type == EnumItemType.Canye) ZFun.GO.CangjinggeAdd(c.ValueZKey, c.Count);
                    if (c.Type == EnumItemType.DiziSuipian) ZFun.GO.YingxiongpAdd(c.ValueZKey, c.Count);
                }
                ShowTishi(CoDes, EnumTishiType.Zhongyao);
            }
            // 新得的残页、碎片进仓库
            if (CoCailiao != null && CoCailiao.Count > 0)
            {
                // The warehouse is redrawn whenever materials were among the rewards, because
                // pages and shards are shown in its grids.
                FillWupin();
            }
        }

        //通用返回码：3/4 回登录，5 数据出错，6 资源不足；返回 SFanhui（空为 0）
        int Fanhui(ActionResult CoAR)
        {
            if (CoAR == null)
            {
                // A missing reply returns 0 and triggers none of the shared handling.
                return 0;
            }
            int f = CoAR.Get<int>("SFanhui");
            if (f == (int)EnumSF.UnLogin || f == (int)EnumSF.repeatLogin)
            {
                LoadScene("Denglu");
            }
            else if (f == (int)EnumSF.PanDuanShiBai)
            {
                ShowTishi(Cuowu, EnumTishiType.Xitong);
            }
            else if (f == (int)EnumSF.BuZu)
            {
                ShowTishi("资源不足", EnumTishiType.Xitong);
            }
            // The code is returned even after it has been handled here, so callers still compare
            // it with Success and stop.
            return f;
        }
        #endregion
    }
}
