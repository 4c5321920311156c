/*
 * Runs a scripted conversation panel. A key selects a hard-coded script, and its '|'-separated
 * entries are shown one at a time, either as a player line or as an NPC line with portrait, name
 * and text. An NPC entry can name an interaction in its fourth '^' field; that opens a panel of
 * toggles or a text box and blocks advancing until the confirm button stores the answer and moves
 * on. StartDuihua must be called first: it stores the NPC key, NPC name and player portrait that
 * GetDuihuaS splices into scripts, and it resets the position. Once the last entry is passed, the
 * panel hides itself and either hands the key to the Jianghu handler (main-line scripts) or runs a
 * per-key ending, such as sending the collected new-role answers to the server and logging in on
 * the reply.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    /// <summary>
    /// 对话系统
    /// 1、可以实现ＮＰＣ与玩家的单纯对话
    /// 2、可以在对话中弹出选择按钮供玩家作出不同的对话选择：分按钮对话、输入框
    /// </summary>
    public class OnDuihua : MonoBehaviour
    {
        //当前对话id
        string _duihuaZkey = string.Empty;
        /// <summary>
        /// //当前对话的交互部分
        /// </summary>
        string _jiaohuZKey = string.Empty;
        //新人选择
        bool _NewRoleSexMan = true;
        /// <summary>
        /// Together with _NewRoleSexMan above, these hold the answers gathered by the NewRole
        /// interactions. They are read only in OverDuihua when that script ends. The sex flag also
        /// decides which random names the name prompt suggests.
        /// </summary>
        string _NewRoleName = string.Empty;
        /// <summary>
        /// Index of the chosen weapon-style toggle, 0 to 4 in the order StartJiaohu sets the
        /// labels. It is sent to the server as MainXishu.
        /// </summary>
        int _NewRoleChooseXishu;
        /// <summary>
        /// Holds the typed sect name; BtnJiaohuQueding accepts it only when it has at least three
        /// characters.
        /// </summary>
        string _NewRoleMenpaiName = string.Empty;
        //输入和选择
        int _ChooseNum;
        //设置局部人物缘起
        string _setNPCZKey = string.Empty;
        /// <summary>
        /// With _setNPCZKey above, this is the NPC portrait key and display name that GetDuihuaS
        /// concatenates into interaction scripts. StartDuihua stores an empty string in place of
        /// "None".
        /// </summary>
        string _setNPCName = string.Empty;
        /// <summary>
        /// Alternate portrait key for player lines. When empty, JiexiDuihua falls back to the
        /// current player's own portrait.
        /// </summary>
        string _setPSZKey = string.Empty;

        /// <summary>
        /// Scene-wide manager found by object name in Awake. It is used for tips, the loading
        /// indicator and the Jianghu, Denglu and newbie handlers, so every one of those calls
        /// depends on that lookup succeeding.
        /// </summary>
        SceneManagerFun SMF;

        /// <summary>
        /// Interaction panel with prompt text, free-text input and a toggle group. StartJiaohu
        /// shows either the input or the toggles, depending on the interaction.
        /// </summary>
        public GameObject JiaohuOB;
        public Text TextJiaohu;
        public InputField IPFShuru;
        public GameObject ChooseOB;
        /// <summary>
        /// Toggles reused by every choice interaction. The sex choice uses the first two and the
        /// weapon-style choice the first five, so the list needs at least five entries.
        /// </summary>
        public List<Toggle> ChooseList = new List<Toggle>();

        /// <summary>
        /// Separate bubbles for NPC and player lines. JiexiDuihua hides both and then shows only
        /// one per entry.
        /// </summary>
        public GameObject NPCHuaOB;
        public GameObject PlayerHuaOB;
        public Text TextNPCHua;
        public Text TextNPCName;
        public Image IMGNPCIcon;
        public Text TextPlayerHua;
        public Text TextPlayerName;
        public Image IMGPlayerIcon;

        /// <summary>
        /// Gate checked by BtnEnterNext. It is true only while a plain line is showing and false
        /// while an interaction is open, so clicking the dialogue cannot skip an answer.
        /// </summary>
        bool _isCanNext;
        /// <summary>
        /// Index into _duihuaA of the entry on screen. StartDuihua resets it to 0 and JiexiNext
        /// increments it.
        /// </summary>
        int _jiexiNum;
        string[] _duihuaA; //用于存放对话内容
        /// <summary>
        /// Reroll buttons shown next to the input box for the role-name and sect-name prompts.
        /// OnEnable hides both, and StartJiaohu turns on the one that fits the current prompt.
        /// </summary>
        public GameObject HuanRenNameOB;
        public GameObject HuanMenpaiNameOB;

        /// <summary>
        /// GetDuihuaS sets this for main-line scripts, which are the keys starting with "ZX". When
        /// it is true, OverDuihua skips its per-key switch and passes the key to Jianghu instead.
        /// </summary>
        bool _isZhuxianDuihua;

        private void Awake()
        {
            // GameObject.Find only searches active objects by name, so an active object named
            // "SceneManagerFun" carrying this component must exist when this component wakes.
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        void OnEnable()
        {
            // Both reroll buttons start hidden on every activation, because only the name prompts
            // should show them.
            HuanRenNameOB.SetActive(false);
            HuanMenpaiNameOB.SetActive(false);
            // The portrait is loaded only when player data exists; otherwise the sprite already on
            // the Image stays.
            if (RenFun.PlayerD != null)
            {
                IMGPlayerIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + RenFun.PlayerD.PICZKey);
            }
            // The null test comes first so the short-circuit && never reads Name on a missing
            // player. With no player or an empty name, the label falls back to the sect name in
            // LinS.MenpaiName.
            if (RenFun.PlayerD != null && RenFun.PlayerD.Name.Length > 0)
            {
                TextPlayerName.text = RenFun.PlayerD.Name;
            }
            else
            {
                TextPlayerName.text = LinS.MenpaiName;
            }
        }

        /// <summary>
        /// 开始ｎｐｃ对话
        /// </summary>
        ///<param name="CoZKey">对话缘起</param>
        ///<param name="CoRenZKey">NPC缘起</param>
        /// <param name="CoRenName">NPC名称</param>
        public void StartDuihua(string CoZKey, string CoRenZKey, string CoRenName, string CoPlayerSide)
        {
            // Callers pass the string "None" to leave a value unset. Each such value is stored as
            // empty, so later code can test for emptiness.
            if (CoRenZKey != "None")
            {
                _setNPCZKey = CoRenZKey;
            }
            else
            {
                _setNPCZKey = string.Empty;
            }
            if (CoRenName != "None")
            {
                _setNPCName = CoRenName;
            }
            else
            {
                _setNPCName = string.Empty;
            }
            if (CoPlayerSide != "None")
            {
                _setPSZKey = CoPlayerSide;
            }
            else
            {
                _setPSZKey = string.Empty;
            }
            // The three fields above must be set before this call, because GetDuihuaS concatenates
            // _setNPCZKey and _setNPCName into the interaction scripts. That call also decides
            // _isZhuxianDuihua for this key.
            var duihuaS = GetDuihuaS(CoZKey);
            // Example: "a^b^c^None|Player^d^None" splits into two entries. The first shows NPC b
            // with portrait a saying c; the second is a player line saying d.
            _duihuaA = duihuaS.Split('|');
            _duihuaZkey = CoZKey;
            // Resetting the position lets the same component start a new script after another one
            // has ended.
            _jiexiNum = 0;
            JiexiDuihua(0);
        }

        /// <summary>
        /// 解析对话
        /// </summary>
        void JiexiDuihua(int CoNum)
        {
            // Every entry starts with all three panels hidden and advancing blocked. The branches
            // below re-enable only what this entry needs.
            NPCHuaOB.SetActive(false);
            PlayerHuaOB.SetActive(false);
            JiaohuOB.SetActive(false);
            _isCanNext = false;
            // A player entry is Player^text^…, and only indices 0 and 1 are read. Any other first
            // field marks an NPC entry, portrait^name^text^interaction, and indices 0 to 3 are
            // read, so NPC entries need all four fields.
            string[] duihuaAA = _duihuaA[CoNum].Split('^');
            //判断当前对话是NPC的还是玩家的
            if (duihuaAA[0] == "Player")
            {
                //玩家对话激活
                PlayerHuaOB.SetActive(true);
                // A portrait key given to StartDuihua replaces the player's own portrait on player
                // lines. Without one, RenFun.PlayerD must exist here because its PICZKey is read.
                if (_setPSZKey != string.Empty && _setPSZKey != "None")
                {
                    IMGPlayerIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + _setPSZKey);
                }
                else
                {
                    IMGPlayerIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + RenFun.PlayerD.PICZKey);
                }

                // The third field of a player entry is never read, so player lines cannot open an
                // interaction.
                TextPlayerHua.text = duihuaAA[1];
                JiaohuOB.SetActive(false);  //玩家说话时，不提供进入交互
                _isCanNext = true;
            }
            else
            {
                //ＮＰＣ对话激活
                NPCHuaOB.SetActive(true);
                // The first field doubles as a resource name appended to LinS.RenIcon. For
                // example, "yd_1" loads the sprite at LinS.RenIcon + "yd_1"; if Resources.Load
                // finds nothing, overrideSprite becomes null.
                IMGNPCIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + duihuaAA[0]);
                TextNPCName.text = duihuaAA[1];
                TextNPCHua.text = duihuaAA[2];
                //判断是否需要进入交互
                if (duihuaAA[3] == "None")
                {
                    // "None" in the fourth field marks a plain line that the next click advances.
                    _isCanNext = true;
                }
                else
                {
                    // Any other value opens that interaction and leaves _isCanNext false, so only
                    // BtnJiaohuQueding can move past this entry.
                    StartJiaohu(duihuaAA[3]);
                }
            }
        }
        /// <summary>
        /// Advances one entry and ends the conversation when stepping past the last one. Example:
        /// with 8 entries, from index 7 the counter becomes 8, which equals Length, so OverDuihua
        /// runs instead of JiexiDuihua.
        /// </summary>
        void JiexiNext()
        {
            _jiexiNum = _jiexiNum + 1;
            if (_jiexiNum >= _duihuaA.Length)
            {
                OverDuihua();
            }
            else
            {
                JiexiDuihua(_jiexiNum);
            }
        }

        /// <summary>
        /// 点击对话框进入下一句
        /// </summary>
        public void BtnEnterNext()
        {
            // The click sound plays even when advancing is blocked, so clicks during an
            // interaction still give audio feedback.
            AudioController.Play("Button1");
            if (_isCanNext)
            {
                JiexiNext();
            }
        }
        /// <summary>
        /// 开始交互
        /// </summary>
        /// <param name="CoZKey">交互的缘起</param>
        void StartJiaohu(string CoZKey)
        {
            // The key is kept in _jiaohuZKey so BtnJiaohuQueding knows which answer to read when
            // the player confirms.
            JiaohuOB.SetActive(true);
            _jiaohuZKey = CoZKey;
            switch (CoZKey)
            {
                case "NewRoleSex"://－－－－－－－－－选择性别
                    // For the sex choice, all toggles are hidden and then the first two are
                    // relabelled with the male and female options, with the male one preselected.
                    // Index 0 therefore means male in BtnJiaohuQueding.
                    IPFShuru.gameObject.SetActive(false);
                    ChooseOB.SetActive(true);
                    HuanRenNameOB.SetActive(false);
                    HuanMenpaiNameOB.SetActive(false);
                    TextJiaohu.text = "阁下是一位？";
                    foreach (var tg in ChooseList)
                    {
                        tg.gameObject.SetActive(false);
                    }
                    ChooseList[0].gameObject.SetActive(true);
                    ChooseList[0].GetComponentInChildren<Text>().text = "男侠客";
                    ChooseList[0].isOn = true;
                    ChooseList[1].gameObject.SetActive(true);
                    ChooseList[1].GetComponentInChildren<Text>().text = "女侠客";
                    ChooseList[1].isOn = false;
                    break;
                case "NewRoleName"://－－－－－－－－－输入名字
                    TextJiaohu.text = "阁下的名号是？";
                    IPFShuru.gameObject.SetActive(true);
                    // Prefills a random name from ZFun.GO. Passing _NewRoleSexMan ties the
                    // suggestion to the sex already confirmed, which works because the NewRole
                    // script asks for sex before the name.
                    IPFShuru.text = ZFun.GO.GetRenName(_NewRoleSexMan);
                    ChooseOB.SetActive(false);
                    HuanRenNameOB.SetActive(true);
                    break;
                case "NewRoleChooseXishu"://－－－－－－－－－选择武功系数
                    // For the weapon-style choice, the input box and both reroll buttons are
                    // hidden. Five toggles are labelled in a fixed order, the first preselected,
                    // and the chosen position becomes _NewRoleChooseXishu.
                    IPFShuru.gameObject.SetActive(false);
                    HuanRenNameOB.SetActive(false);
                    HuanMenpaiNameOB.SetActive(false);
                    ChooseOB.SetActive(true);
                    TextJiaohu.text = "阁下偏好的武功类别是？";
                    foreach (var tg in ChooseList)
                    {
                        tg.gameObject.SetActive(false);
                    }
                    ChooseList[0].gameObject.SetActive(true);
                    ChooseList[0].GetComponentInChildren<Text>().text = "拳掌";
                    ChooseList[0].isOn = true;
                    ChooseList[1].gameObject.SetActive(true);
                    ChooseList[1].GetComponentInChildren<Text>().text = "御剑";
                    ChooseList[1].isOn = false;
                    ChooseList[2].gameObject.SetActive(true);
                    ChooseList[2].GetComponentInChildren<Text>().text = "兵器";
                    ChooseList[2].isOn = false;
                    ChooseList[3].gameObject.SetActive(true);
                    ChooseList[3].GetComponentInChildren<Text>().text = "暗毒";
                    ChooseList[3].isOn = false;
                    ChooseList[4].gameObject.SetActive(true);
                    ChooseList[4].GetComponentInChildren<Text>().text = "指腿";
                    ChooseList[4].isOn = false;
                    break;
                case "NewRoleMenpaiName"://－－－－－－－－－输入门派名字
                    TextJiaohu.text = "阁下门派的名字是？";
                    IPFShuru.gameObject.SetActive(true);
                    // Prefills a random sect name that BtnHuanMenpaiName can replace. Only the
                    // sect reroll is turned on here; the weapon-style step that precedes this
                    // prompt in the NewRole script already hid the name reroll.
                    IPFShuru.text = ZFun.GO.GetMenpaiName();
                    ChooseOB.SetActive(false);
                    HuanMenpaiNameOB.SetActive(true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only plays the click sound and changes no dialogue state.
        /// </summary>
        public void JiaohuYX()
        {
            AudioController.Play("Button1");
        }
        /// <summary>
        /// 交互中确定按钮
        /// </summary>
        public void BtnJiaohuQueding()
        {
            AudioController.Play("Button1");
            // Reads the answer for the interaction opened most recently. A validation failure
            // returns before the panel is closed, so the same prompt stays open for another try.
            switch (_jiaohuZKey)
            {
                case "NewRoleSex"://－－－－－－－－－选择性别
                    // Scans every toggle and keeps the last one that is on; in a toggle group only
                    // one is on. For example, with the second toggle on, _ChooseNum becomes 1 and
                    // the role is female.
                    for (int i = 0; i < ChooseList.Count; i++)
                    {
                        if (ChooseList[i].isOn)
                        {
                            _ChooseNum = i;
                        }
                    }
                    if (_ChooseNum == 0)
                    {
                        _NewRoleSexMan = true;
                    }
                    else
                    {
                        _NewRoleSexMan = false;
                    }
                    break;
                case "NewRoleName"://－－－－－－－－－输入名字
                    // Length counts UTF-16 code units, so two Chinese characters pass. A single
                    // character shows a system tip and keeps the prompt open.
                    if (IPFShuru.text.Length < 2)
                    {
                        SMF.ShowTishi("需要输入两字以上", EnumTishiType.Xitong);
                        return;
                    }
                    _NewRoleName = IPFShuru.text;
                    break;
                case "NewRoleChooseXishu"://－－－－－－－－－选择固有武功系数
                    // Same scan as the sex choice. The resulting index, 0 to 4, matches the label
                    // order set in StartJiaohu.
                    for (int i = 0; i < ChooseList.Count; i++)
                    {
                        if (ChooseList[i].isOn)
                        {
                            _NewRoleChooseXishu = i;
                        }
                    }
                    break;
                case "NewRoleMenpaiName"://－－－－－－－－－输入门派名字
                    // Sect names need at least three characters, one more than role names.
                    if (IPFShuru.text.Length < 3)
                    {
                        SMF.ShowTishi("需要输入三字以上", EnumTishiType.Xitong);
                        return;
                    }
                    _NewRoleMenpaiName = IPFShuru.text;
                    break;
                default:
                    break;
            }
            // The input is cleared and the panel closed before advancing. JiexiNext then shows the
            // next entry or, after the last one, ends the conversation.
            IPFShuru.text = string.Empty;
            JiaohuOB.SetActive(false);
            JiexiNext();
        }
        /// <summary>
        /// 随机生成新的名字
        /// </summary>
        public void BtnHuanRenName()
        {
            // Overwrites whatever the player typed with a new random name for the sex currently
            // stored.
            AudioController.Play("Button2");
            IPFShuru.text = ZFun.GO.GetRenName(_NewRoleSexMan);
        }
        /// <summary>
        /// Like BtnHuanRenName, this replaces the input with a fresh random sect name.
        /// </summary>
        public void BtnHuanMenpaiName()
        {
            AudioController.Play("Button2");
            IPFShuru.text = ZFun.GO.GetMenpaiName();
        }
        /// <summary>
        /// 结束对话
        /// </summary>
        void OverDuihua()
        {
            // The panel is hidden before any handler runs, so a handler below that reactivates
            // this object is not undone afterwards.
            gameObject.SetActive(false);
            //主线事件对话结束后，交给江湖处理
            if (_isZhuxianDuihua)
            {
                // Main-line scripts end by passing their key to Jianghu, and the per-key switch
                // below is not consulted for them.
                SMF.Jianghu.JieshouZhuxianDuihua(_duihuaZkey);
            }
            else
            {
                switch (_duihuaZkey)
                {
                    // The loading indicator is turned on, then the new-role answers are sent
                    // together in a single request.
                    case "NewRole":
                        SMF.ShowLoadingTishi(true);
                        var param = new ActionParam();
                        param["RoleName"] = _NewRoleName;
                        param["MenpaiName"] = _NewRoleMenpaiName;
                        // Sex is sent as "M" or "F" and the weapon style as its toggle index. For
                        // example, a female role choosing the third style sends Sex "F" and
                        // MainXishu 2.
                        string sexS = string.Empty;
                        if (_NewRoleSexMan)
                        {
                            sexS = "M";
                        }
                        else
                        {
                            sexS = "F";
                        }
                        param["Sex"] = sexS;
                        param["MainXishu"] = _NewRoleChooseXishu;
                        // OnNewRoleCB is passed as the handler for the reply to this request.
                        Net.Instance.Send(1005, OnNewRoleCB, param, true);
                        break;
                    // Refusal outcomes (the low-affinity keys) and ShiliTask end with no
                    // follow-up. The high-affinity, Lueduo and Tiguan keys notify Jianghu that the
                    // talk has finished.
                    case "QingjiaoDiHaogan":
                        break;
                    case "QingjiaoGaoHaogan":
                        SMF.Jianghu.JieshouQingjiaoDuihuaOK();
                        break;
                    case "Lueduo":
                        SMF.Jianghu.JieshouLueduoDuihuaOK();
                        break;
                    case "Tiguan":
                        SMF.Jianghu.JieshouTiguanDuihuaOK();
                        break;
                    case "YaoBaowuDiHaogan":
                        break;
                    case "YaoBaowuGaoHaogan":
                        SMF.Jianghu.JieshouYaobaowuGao();
                        break;
                    case "ShiliTask":
                        break;
                    // The first tutorial script opens the newbie guide and its detail view as soon
                    // as it ends.
                    case "NewBie1":
                        SMF.ShowNewbieZY(true);
                        SMF.OnNewbie.BtnNewXiangxi();
                        break;
                    case "NewBie23":
                        LinS.NewbieI = 99;
                        break;
                    default:
                        break;
                }
            }
        }
        //新建角色后，尝试登陆
        void OnNewRoleCB(ActionResult actionResult)
        {
            // Only a non-null result continues. A saved preference under that key is deleted if
            // present, then Denglu logs the newly created role in.
            if (actionResult != null)
            {
                if (PlayerPrefs.HasKey("DBDZM1FightTS"))
                {
                    PlayerPrefs.DeleteKey("DBDZM1FightTS");
                }
                SMF.Denglu.NewRoleDenglu();
            }
        }
        /// <summary>
        /// 获取所有数据并等待加载完成
        /// </summary>
        /// <returns>The all data.</returns>
        IEnumerator IEDengluGetAllData()
        {
            // Coroutine that shows the loading indicator, asks RenFun for all data, clears
            // LinS.IsDengluDataOK, then yields each frame until that flag is true. It only runs
            // when started with StartCoroutine.
            SMF.ShowLoadingTishi(true);
            RenFun.GO.GetAllData();
            LinS.IsDengluDataOK = false;
            yield return new WaitUntil(() =>
            {
                return LinS.IsDengluDataOK;
            });
            Debug.Log("首次建立角色后登陆数据加载完成");
        }
        /// <summary>
        /// 对话的字符串转换函数
        /// </summary>
        /// <returns>The duihua s.</returns>
        /// <param name="CoZKey">Co Z key.</param>
        string GetDuihuaS(string CoZKey)
        {
            // Builds the whole script for a key by string concatenation. Entries are joined with
            // '|' and fields with '^', so neither character may appear inside line text or the
            // spliced NPC name and sect name.
            string duihua = string.Empty;
            // Reset for every key so that only the ZX cases below leave it true.
            _isZhuxianDuihua = false;
            switch (CoZKey)
            {
                case "NewRole":
                    // NewRole script: plain framing lines around four interaction entries whose
                    // fourth fields ask, in order, for sex, name, weapon style and sect name. This
                    // order is what lets the name prompt offer a suggestion for the chosen sex.
                    duihua = "yd_1^小幽^风卷江湖雨暗村，四山声作海涛翻。夜阑卧听风吹雨，铁马冰河入梦来。^None";
                    duihua += "|yd_1^小幽^小幽为你讲述一个腥风血雨、快意恩仇的江湖。^None";
                    duihua += "|yd_1^小幽^呃，这次前来的是一个……^NewRoleSex";
                    duihua += "|yd_1^小幽^可否告知小幽阁下名讳？^NewRoleName";
                    duihua += "|yd_1^小幽^请选择天赋武系^NewRoleChooseXishu";
                    duihua += "|yd_1^小幽^好了，阁下为你的门派取一个响亮的名字吧^NewRoleMenpaiName";
                    duihua += "|yd_1^小幽^大将生来胆气豪，腰横秋水雁翎刀，风吹橐鼓山河动，电闪旌旗日月高。^None";
                    duihua += "|yd_1^小幽^我们这段故事就这样开始了……^None";
                    break;
                case "NewBie1":
                    // Tutorial scripts alternate yd_1 lines with Player lines and open no
                    // interactions, so each click advances one line.
                    duihua = "yd_1^小幽^你好，穿越者。^None";
                    duihua += "|Player^穿越者？这是什么地方？^None";
                    duihua += "|yd_1^小幽^这是一个武侠世界，而你，此次是一派掌门。^None";
                    duihua += "|Player^掌门？能不能不当？^None";
                    duihua += "|yd_1^小幽^抱歉，策划说，不当也得当。^None";
                    duihua += "|Player^……，那好吧，门派在哪儿，有多少弟子？^None";
                    duihua += "|yd_1^小幽^再次抱歉，策划说，你得先练练。^None";
                    duihua += "|Player^练练？^None";
                    duihua += "|yd_1^小幽^是呀，以你这样的实力，恐怕门下弟子不服啊！^None";
                    duihua += "|Player^好吧，练练就练练……^None";
                    duihua += "|yd_1^小幽^《掌门初始修炼模式打开，无需进入次日》^None";
                    break;

                case "NewBie5":
                    duihua = "yd_1^小幽^是时候去实战一下了。^None";
                    duihua += "|Player^实战？挑战一下张三丰？^None";
                    duihua += "|yd_1^小幽^你想多了，还是先去蜘蛛洞打打“流氓”、“小偷”吧。^None";
                    duihua += "|Player^蜘蛛洞？^None";
                    duihua += "|yd_1^小幽^是的，蜘蛛洞属于“野怪区域”，能提高人物的实战经验。^None";
                    duihua += "|yd_1^小幽^切记，击杀一次小怪消耗10点精力，每次进入有40精力，一共可练4次。^None";
                    break;
                case "NewBie6":
                    duihua = "yd_1^小幽^学会了“参悟”，“演武”，“练级”，还差一样了。^None";
                    duihua += "|yd_1^小幽^学武需要运行奇经八脉，打通全身穴道。^None";
                    duihua += "|yd_1^小幽^在弟子界面点击“奇经八脉”尝试冲穴吧。^None";
                    duihua += "|Player^拿什么来冲穴呢？^None";
                    duihua += "|yd_1^小幽^用“灵晶”。^None";
                    duihua += "|Player^“灵晶”怎么得到呢？^None";
                    duihua += "|yd_1^小幽^通过击杀BOSS能掉落装备，分解不需要的装备则可以获得“灵晶”。^None";
                    duihua += "|yd_1^小幽^品质越高、强化等级越高的装备，可获得更多的“灵晶”^None";
                    break;
                case "NewBie7":
                    duihua = "yd_1^小幽^穿越者果然天资聪颖，这么短时间就掌握了培养人物的方法。^None";
                    duihua += "|Player^还行、还行。^None";
                    duihua += "|yd_1^小幽^随着门派声望等级提高，能有更多像“蜘蛛洞”这样的练级区域开放。^None";
                    duihua += "|yd_1^小幽^以后门派会招募到各种品质的弟子，阁下作为掌门，可得用心培养他们。^None";
                    duihua += "|Player^在下知道了，接下来呢？^None";
                    duihua += "|yd_1^小幽^接下来，就进入“门派建设阶段”的指引了。^None";
                    duihua += "|Player^终于可以管理门派了？^None";
                    duihua += "|yd_1^小幽^是的，不过特别提醒一下，进入门派建设后，就有“江湖时间”了。^None";
                    duihua += "|Player^江湖时间？^None";
                    duihua += "|yd_1^小幽^是的，所有弟子，包括掌门，每个江湖日只能行动一次。^None";
                    duihua += "|yd_1^小幽^行动完成后，就需要通过“次日”按钮进入下一个江湖日。^None";
                    duihua += "|Player^那我就一直点“次日”了？^None";
                    duihua += "|yd_1^小幽^是的，不过，小幽提醒，一定要仔细安排好每个弟子的行动。^None";
                    duihua += "|yd_1^小幽^因为江湖里会发生一些“事件”，都是有“江湖日”限制的。^None";
                    duihua += "|yd_1^小幽^《开启门派建设阶段指引》^None";
                    break;
                case "NewBie8":
                    duihua = "yd_1^小幽^酒馆招募到的弟子，可以直接招入门派。^None";
                    duihua += "|yd_1^小幽^也可以后通过“英雄谱”传书加入。^None";
                    duihua += "|Player^英雄谱？^None";
                    duihua += "|yd_1^小幽^是的，在“玩法大全”里。^None";
                    duihua += "|Player^明白，那我全部招入门派不就行了？^None";
                    duihua += "|yd_1^小幽^不行的，门派最多同时有12名弟子。^None";
                    duihua += "|yd_1^小幽^可以通过人物界面的“遣散”不需要的弟子。^None";
                    duihua += "|Player^“遣散”了就没有了？^None";
                    duihua += "|yd_1^小幽^不会，可以反复从“英雄谱”中传书的。^None";
                    duihua += "|yd_1^小幽^但是，切记：“遣散”会把弟子的状态归初始。^None";
                    duihua += "|Player^那这个弟子就白练了？^None";
                    duihua += "|yd_1^小幽^是的，所以一般是有了更高品质，又没有位置了，才“遣散”弟子。^None";
                    break;
                case "NewBie13":
                    duihua = "yd_1^小幽^又到了小幽的教学时间。^None";
                    duihua += "|Player^好的。（你尽管啰嗦…）^None";
                    duihua += "|yd_1^小幽^在首页我们会看到一个“近期目标”条。^None";
                    duihua += "|Player^是的，放那儿挺碍眼的，能不能拿走？^None";
                    duihua += "|yd_1^小幽^近期目标条满了时，会在进入“次日”时让你选择新的目标。^None";
                    duihua += "|Player^选择了有什么用？^None";
                    duihua += "|yd_1^小幽^近期目标里包括的项目，能有20%左右的额外收益。^None";
                    duihua += "|Player^明白，那我这次肯定是选择“宗门建设”了。^None";
                    duihua += "|yd_1^小幽^是的，因为目前我们的指引阶段就在宗门建设嘛^None";
                    break;
                case "NewBie15":
                    duihua = "yd_1^小幽^门派建设的事项基本都教给你了。^None";
                    duihua += "|Player^是的，我也基本学会了，接下来又做啥？^None";
                    duihua += "|yd_1^小幽^不行呢，策划说得给你指定一个小目标。^None";
                    duihua += "|Player^1亿的小目标？^None";
                    duihua += "|yd_1^小幽^所有建筑达到3级，门派声望等级达到3级的小目标。^None";
                    duihua += "|Player^反正我也不能拒绝，你说了算…^None";
                    duihua += "|yd_1^小幽^建议把研究点给你自己演武练功，白色品质的弟子就让他们干活吧。^None";
                    duihua += "|Player^你这是虐待，我觉得我家的“任厨子”挺不错的。^None";
                    duihua += "|yd_1^小幽^透露一下，其实白色弟子中的“青城四杰”的“青风剑法”还是不错的，可以练练。^None";
                    duihua += "|yd_1^小幽^《《别忘了在七日登陆领取今日的登陆奖励》》。^None";
                    break;
                case "NewBie17":
                    duihua = "yd_1^小幽^经过这么多步的指引，门派已经有了雏形。^None";
                    duihua += "|Player^得多谢你的照顾。（多谢你的啰嗦了）^None";
                    duihua += "|yd_1^小幽^是时候迎接挑战了，备战“主线事件”^None";
                    duihua += "|Player^主线事件？^None";
                    duihua += "|yd_1^小幽^是的，一定时间会发生一些江湖事件。^None";
                    duihua += "|Player^和我有什么关系？^None";
                    duihua += "|yd_1^小幽^当然有，完成江湖事件可以获得极高的收益。^None";
                    duihua += "|yd_1^小幽^基本是所有中最高的了。^None";
                    duihua += "|Player^有什么奖励？^None";
                    duihua += "|yd_1^小幽^最近的一个事件，就是【金陵城福康安调戏桑菲葒】。^None";
                    duihua += "|Player^桑菲葒？英雄救美？桥段太老了吧。^None";
                    duihua += "|yd_1^小幽^咳、咳、反正你派个弟子去吧。^None";
                    duihua += "|yd_1^小幽^具体可以在玩法大全里的“主线事件”查看。^None";
                    duihua += "|Player^明白了。^None";
                    duihua += "|yd_1^小幽^完成这个事件，可以直接获得“桑菲葒”这个蓝色品质弟子。^None";
                    break;
                case "NewBie18":
                    duihua = "yd_1^小幽^我来告诉你，可以进入下一个指引阶段了。^None";
                    duihua += "|yd_1^小幽^想不想学习“太极剑法”、“大力金刚拳”？^None";
                    duihua += "|yd_1^小幽^想不想学习“两仪神功”、“一苇渡江”？^None";
                    duihua += "|yd_1^小幽^想不想学……^None";
                    duihua += "|Player^打住，你直说，拜托！^None";
                    duihua += "|yd_1^小幽^好吧，是时候和江湖门派/势力“建交了”。^None";
                    duihua += "|Player^建交？这词太新了吧。^None";
                    duihua += "|yd_1^小幽^先说势力，江湖里目前有8大势力。^None";
                    duihua += "|yd_1^小幽^和势力友好的方式是：完成势力任务。^None";
                    duihua += "|Player^势力任务？^None";
                    duihua += "|yd_1^小幽^是的，找到势力的掌门，领取势力任务。^None";
                    duihua += "|yd_1^小幽^友好度达到一定后，就可以向势力中人“请教”了。^None";
                    duihua += "|Player^势力任务怎么做呢？^None";
                    duihua += "|yd_1^小幽^找到势力掌门领取，然后到他指定的地点就可以触发战斗了。^None";
                    duihua += "|yd_1^小幽^《《别忘了到英雄谱传书“桑菲荭”》》。^None";
                    duihua += "|yd_1^小幽^《《她擅长指腿功夫，可以秒全体》》。^None";
                    break;
                case "NewBie19":
                    duihua = "yd_1^小幽^江湖除了势力外，还有十多个门派^None";
                    duihua += "|Player^又做门派任务？^None";
                    duihua += "|yd_1^小幽^非也。提高门派的友好方法是“送礼”^None";
                    duihua += "|yd_1^小幽^最开始是直接“送上拜贴”^None";
                    duihua += "|yd_1^小幽^随着友好的提升，会需要铜钱、银票等。^None";
                    duihua += "|Player^理解，那我送礼去了。^None";
                    duihua += "|yd_1^小幽^别急。门派不同于势力。有正邪之分。^None";
                    duihua += "|Player^正派、邪教？^None";
                    duihua += "|yd_1^小幽^是的，向门派高阶“请教”是需要一定的正邪值的。^None";
                    duihua += "|Player^那怎么提高正邪值？^None";
                    duihua += "|yd_1^小幽^长期与正派友好，自然正气值高，反之亦然。^None";
                    duihua += "|Player^意思就是我和正派多接触，邪派就很难了？^None";
                    duihua += "|yd_1^小幽^是的。^None";
                    duihua += "|Player^那我得做一个行侠仗义的正派中人。^None";
                    duihua += "|yd_1^小幽^固然是好，不过，一般来说，与邪派交互，更容易成长。^None";
                    duihua += "|Player^那就得好好思量了。^None";
                    duihua += "|yd_1^小幽^是的，你可以先在首页上的“江湖”中查看各门派特色，选择心意的“建交”。^None";
                    break;
                case "NewBie20":
                    duihua = "yd_1^小幽^我又来了。^None";
                    duihua += "|Player^知道了，你说吧。^None";
                    duihua += "|yd_1^小幽^我又来给你指定小目标了。^None";
                    duihua += "|Player^都说知道了，你说吧。^None";
                    duihua += "|yd_1^小幽^目标是与门派送礼，获得一定友好度。^None";
                    duihua += "|yd_1^小幽^向他们的低阶弟子请教。^None";
                    duihua += "|Player^我怎么知道哪些是低阶弟子？^None";
                    duihua += "|yd_1^小幽^你在江湖里和人对话时，上面都会显示“需求好感”。^None";
                    duihua += "|yd_1^小幽^需求越低的，自然就“低级”一点了。^None";
                    duihua += "|Player^好吧。^None";
                    duihua += "|yd_1^小幽^你除了看“需求好感”外，还可以查看他会的武功。^None";
                    duihua += "|yd_1^小幽^每次请教都会随机获得他的一门武功的碎片。^None";
                    duihua += "|Player^碎片？^None";
                    duihua += "|yd_1^小幽^是的，碎片收集足够了，就可以在藏经阁参悟这个武功了。^None";
                    duihua += "|Player^那肯定是越高品质的武功，要求碎片越多了。^None";
                    duihua += "|yd_1^小幽^穿越者果然聪颖啊。^None";
                    duihua += "|yd_1^小幽^提醒一下，此阶段，让白色弟子去送礼吧，还是得继续培养自己和蓝色弟子啊。^None";
                    break;
                case "NewBie21":
                    duihua = "yd_1^小幽^是时候了。^None";
                    duihua += "|yd_1^小幽^应该是时候了。^None";
                    duihua += "|Player^……姐姐，拜托，什么时候了？^None";
                    duihua += "|yd_1^小幽^是时候参加论剑了。^None";
                    duihua += "|Player^论剑？^None";
                    duihua += "|yd_1^小幽^虽然你现在武功还很菜，门派等级也低，也没几个好品质的弟子，也……^None";
                    duihua += "|Player^喂…喂…喂…能说人话么？^None";
                    duihua += "|yd_1^小幽^到“论剑”里去和挑战其他玩家吧。^None";
                    duihua += "|yd_1^小幽^挑战成功可以获得论剑分，提升段位。^None";
                    duihua += "|yd_1^小幽^祝你好运！^None";
                    duihua += "|Player^一天神神叨叨的。^None";
                    break;
                case "NewBie22":
                    duihua = "yd_1^小幽^听说过“张三丰”吗？^None";
                    duihua += "|Player^你继续。^None";
                    duihua += "|yd_1^小幽^听说过“达摩祖师”吗？^None";
                    duihua += "|Player^你继续。^None";
                    duihua += "|yd_1^小幽^听说过“丘处机”吗？^None";
                    duihua += "|Player^难道可以挑战他们了？^None";
                    duihua += "|yd_1^小幽^是的，江湖路已经打开，可以挑战江湖成名人物了。^None";
                    duihua += "|yd_1^小幽^不过，你还是先去挑战下少林小和尚，慧土。^None";
                    duihua += "|Player^你也太看不起我了吧？^None";
                    duihua += "|yd_1^小幽^江湖路中的人物是很厉害的。^None";
                    duihua += "|yd_1^小幽^挑战成功后获得收益。^None";
                    duihua += "|yd_1^小幽^但是每个现实日只能挑战一轮。^None";
                    duihua += "|Player^好的，祝我旗开得胜吧。^None";
                    duihua += "|yd_1^小幽^祝你不被削得太厉害。^None";
                    break;
                case "NewBie23":
                    duihua = "yd_1^小幽^是时候说再见了。^None";
                    duihua += "|Player^怎么了？^None";
                    duihua += "|yd_1^小幽^阁下已经基本了解游戏的运作，策划得让我离开了。^None";
                    duihua += "|Player^额……^None";
                    duihua += "|yd_1^小幽^这些时间我的“神神叨叨”让你心烦了吗？^None";
                    duihua += "|Player^额……还行。^None";
                    duihua += "|yd_1^小幽^愿此江湖能陪你度过平时的闲暇时光。^None";
                    duihua += "|yd_1^小幽^再见了，大侠。^None";
                    duihua += "|Player^就这么走了么？^None";
                    duihua += "|yd_1^小幽^或许阁下在登顶“论剑”王者时，我们能再见面。^None";
                    duihua += "|yd_1^小幽^愿一切安好。^None";
                    break;
                case "JHDiShane":
                    // Refusal line built from the NPC key and name stored by StartDuihua plus
                    // LinS.MenpaiName. If StartDuihua received "None" for those, the portrait and
                    // name fields of this entry are empty.
                    duihua = _setNPCZKey + "^" + _setNPCName + "^" + LinS.MenpaiName + "中人行事不够光明磊落，还是作罢。^None";
                    break;
                case "JHGaoShane":
                    duihua = _setNPCZKey + "^" + _setNPCName + "^" + LinS.MenpaiName + "中人行事婆婆妈妈，不够心狠手辣！^None";
                    break;
                case "QingjiaoDiHaogan":
                    // Reads LinS.InJHDiziD.Name, so this script and the next one require a current
                    // disciple to be set before StartDuihua is called.
                    duihua = "Player^在下" + LinS.MenpaiName + LinS.InJHDiziD.Name + "，仰慕阁下武技，望阁下不吝赐教。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^" + LinS.MenpaiName + "与我门素来交往淡薄，赐教二字休要再提。^None";
                    break;
                case "QingjiaoGaoHaogan":
                    duihua = "Player^在下" + LinS.MenpaiName + LinS.InJHDiziD.Name + "，仰慕阁下武技，望阁下不吝赐教。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^" + LinS.MenpaiName + "与我门素来亲密无间，说什么赐教，我们来比划比划吧。^None";
                    break;
                case "Lueduo":
                    duihua = "Player^嘿嘿，我" + LinS.MenpaiName + "目前资源有些紧张，特来贵派讨教一二！^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^区区" + LinS.MenpaiName + "也敢来我派闹事，实在不知天高地厚。^None";
                    break;
                case "Tiguan":
                    duihua = "Player^素问贵派武功高超，我" + LinS.MenpaiName + "特来拜山请教！^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^" + LinS.MenpaiName + "江湖鱼虾也敢来我门踢馆？可别后悔了！^None";
                    break;
                case "YaoBaowuDiHaogan":
                    duihua = "Player^素闻贵派除了武学高超外，也有宝物护教，可否让在下观摩一二^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^" + LinS.MenpaiName + "与我门素来交往淡薄，还是请回吧。^None";
                    break;
                case "YaoBaowuGaoHaogan":
                    duihua = "Player^素闻贵派除了武学高超外，也有宝物护教，可否让在下观摩一二^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^既然" + LinS.MenpaiName + "和我门关系非浅，此等身外之物请随意。^None";
                    break;
                case "ShiliTask":
                    // The faction-task line is chosen by LinS.ShiliTask, and only the seven
                    // factions listed here have a line.
                    switch (LinS.ShiliTask)
                    {
                        case EnumNPCMenpai.Youjian:
                            duihua = _setNPCZKey + "^" + _setNPCName + "^泥土路的岸边上，有些江湖宵小闹事，麻烦阁下前去收拾了吧。^None";
                            break;
                        case EnumNPCMenpai.Longmen:
                            duihua = _setNPCZKey + "^" + _setNPCName + "^嘿嘿，客栈外那沙漠中，有些江湖人士，去了断他们应该有所收获。^None";
                            break;
                        case EnumNPCMenpai.Qingcheng:
                            duihua = _setNPCZKey + "^" + _setNPCName + "^山脚附近的山道有镖车经过，阁下可以前往结果了他们。^None";
                            break;
                        case EnumNPCMenpai.Duanjia:
                            duihua = _setNPCZKey + "^" + _setNPCName + "^在那澜沧江畔，有南蛮人打家劫舍，阁下可愿前往剿灭？^None";
                            break;
                        case EnumNPCMenpai.Taohua:
                            duihua = _setNPCZKey + "^" + _setNPCName + "^桃花林中混入了些海贼，打扰我清静，你去收拾了吧。^None";
                            break;
                        case EnumNPCMenpai.Baituo:
                            duihua = _setNPCZKey + "^" + _setNPCName + "^西沙路那里有些江湖人士对我山庄不满，你去了结他们。^None";
                            break;
                        case EnumNPCMenpai.Xiangyang:
                            duihua = _setNPCZKey + "^" + _setNPCName + "^玄武门时有蒙军犯境，阁下可去剿灭，但务必小心。^None";
                            break;
                        default:
                            break;
                    }
                    break;
                case "ZXjlsfh":
                    // Each ZX case sets the main-line flag and opens with an NPC entry whose text
                    // is the event title in brackets, followed by the exchange. All of them use
                    // the NPC key and name stored by StartDuihua.
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【金陵城福康安调戏桑菲葒】^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^那福康安居然当众对我百般嬉戏，实在可恶至极。^None";
                    duihua += "|Player^这福康安作威作福。姑娘别怕，在下与你讨个理字。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^公子可得小心了，那人手下也有几个好手。^None";
                    duihua += "|Player^多谢提醒了。^None";
                    break;
                case "ZXfzzsj":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【福州迎战青城四杰】^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^那青城恶贼，屠杀我满门。那四狗贼就在那儿，阁下可愿帮我结果了他们？^None";
                    duihua += "|Player^就是那青城四杰？^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^正是那四个狗贼。会一套清风剑法，与我仇深似海！^None";
                    duihua += "|Player^行，我就帮你结果了他们。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^若阁下能帮我报得此仇，在下必定死心追随！^None";
                    break;
                case "ZXczzmrdh":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【沧州城掌门人大会】^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^这里是掌门人大会会场，阁下可有掌门人请帖？^None";
                    duihua += "|Player^请帖没有，拳头倒是有一对。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^看来是来捣乱的了！快快来人~^None";
                    duihua += "|Player^什么掌门人大会，这福康安倒是挺会算计！。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^小子呆傻，既然来这里捣乱，看来你得躺着出去了！^None";
                    break;
                case "ZXjzdnlf":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【荆州城大闹凌府】^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^这荆州凌府称霸一方，擅自关押江湖中人。^None";
                    duihua += "|Player^不知这凌府何时得罪了姑娘。（容貌好秀丽的姑娘）^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^没得罪，看他不爽，你敢陪我闹上一番不？^None";
                    duihua += "|Player^恭敬不如从命。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^那好，你打头阵，我随后跟上。^None";
                    break;
                case "ZXjzxdlz":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【荆州城对战血刃老祖】^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^谁能救救我。（见到一个恶僧挟持一个美貌姑娘）^None";
                    duihua += "|Player^淫僧！光天化日之下竟然强掳女子。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^公子，还望救救本郡主。^None";
                    duihua += "|Player^姑娘休慌，在下不会袖手旁观。^None";
                    break;
                case "ZXllgcmncy":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【楼兰古城美女出浴】^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^阁下来我楼兰有何要事？^None";
                    duihua += "|Player^传闻楼兰古城有古今第一美女，不知真假。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^原来又是一个好色之徒，想要见我妹妹，得问问我手中的兵刃了！^None";
                    duihua += "|Player^误会、误会（怎么一言不合就开打？看来得先出手再说了）^None";
                    break;
                case "ZXdljhzle":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【大理剑湖钟铃儿】^None";
                    duihua += "|Player^这剑湖宫风景好看，却被一些低俗之人占据。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^呵呵，不要去理会他们即可。^None";
                    duihua += "|Player^（剑湖宫弟子聚众围了过来）^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^我貂儿不在，我可帮不了你了~嘻嘻~^None";
                    duihua += "|Player^没事，姑娘，看我打发他们。^None";
                    break;
                case "ZXjqydz":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【基庆崖大战】^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^那东方夜关押我后自己当了教主，还自封天下第一。^None";
                    duihua += "|Player^任前辈，可有需要在下协助？^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^哈哈，贵派武学高超，能相助于我，实在难得。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^这样，你们就先去打个头阵。^None";
                    duihua += "|Player^（好狡猾的老头）行，看我等破东方夜的天下第一！^None";
                    break;
                case "ZXssjmzzc":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【嵩山门对战左掌禅】^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^我嵩山剑门乃是江湖第一的剑法门派，汝等是来拜师的么？^None";
                    duihua += "|Player^嵩山剑门也敢称第一？^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^那只能手底下见真章了！^None";
                    duihua += "|Player^你一个小小的守门弟子，和你过手算是欺负你了。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^这好办，我嵩山剑门人才辈出，等着送死吧！^None";
                    break;
                case "ZXxzmqwd":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【血掌门对战裘万刀】^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^你们几位看起来武功底子不差~^None";
                    duihua += "|Player^原来是黄玲前辈。不知前辈到此何事。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^那血掌门于我有一掌之仇，但是我也不与他一般见识了。^None";
                    duihua += "|Player^（素问黄玲乃是江湖最为聪慧女侠，这么说实在话中有话）我等倒是与那裘万刀有些交恶。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^如此，我就来观摩一下即可！^None";
                    duihua += "|Player^使得，黄玲前辈请多指点指点。^None";
                    break;
                case "ZXxsssfe":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【雪山派抢夺赏善罚恶令】^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^据说得到这英雄特令便可上那英雄岛。^None";
                    duihua += "|Player^英雄特令？^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^是呀，每年都有掌门被邀请前去，但是回来的没几个。^None";
                    duihua += "|Player^（看来要上那英雄岛还得有这令牌）^None";
                    duihua += "|Player^白少主，在下与你切磋一二来。^None";
                    break;
                case "ZXcygyzy":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【重阳宫击杀淫道尹至淫】^None";
                    // Parenthesised narration is carried by ordinary Player or NPC entries, so it
                    // appears in that speaker's bubble with that speaker's portrait.
                    duihua += "|Player^（你来到全真，发现附近草丛中有人影晃动。）^None";
                    duihua += "|Player^（走得近了，发现是一名道士，正要欺辱一名白女女子）^None";
                    duihua += "|Player^淫道，居然行这苟且之事！！^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^（道人见得有人，起身欲跑。但随机转身，居然攻了过来，似乎是想杀人灭口！）^None";
                    duihua += "|Player^（不一会儿，居然来了数名道人，也没问清缘由，一起出手而来）^None";
                    break;
                case "ZXcygdz":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【重阳宫大战】^None";
                    duihua += "|Player^（你来到全真山门，发现今日异常吵杂。）^None";
                    duihua += "|Player^（走得近了，除了全真中人外，还有许多番僧。）^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^这一波番僧，竟然来我全真闹事，实在是不可理喻。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^可惜我教重阳真人正好有事外出，阁下可愿协助全真？^None";
                    duihua += "|Player^我门义不容辞！^None";
                    break;
                case "ZXkljxwj":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【昆仑派立威救小武极】^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^能够套得这张武极的那件事，也就不用这么麻烦了。^None";
                    duihua += "|Player^（看来这昆仑在密谋要事）^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^这小子实在是太过天真，也是辛苦了我这几天。^None";
                    duihua += "|Player^堂堂昆仑竟然如此行事！^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^阁下看来是多管闲事了！^None";
                    break;
                case "ZXshydz":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【圣火崖护教大战】^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^阁下既然来了我圣火总坛，那就动手吧。^None";
                    duihua += "|Player^等等，在下非……^None";
                    break;
                case "ZXqmm":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【青城山灭门】^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^这青城派屠我满门，此仇不共戴天。^None";
                    duihua += "|Player^如今这青城派实在做了些猪狗不如的事^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^阁下满门精英，不知能否助我报得此仇？^None";
                    duihua += "|Player^那今日就血洗这青城派！^None";
                    break;
                case "ZXwwsstl":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【王屋山会司徒磊】^None";
                    duihua += "|Player^司徒前辈久经沙场，如今为何沦落至此？^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^久经沙场说不上，这天下已经不姓朱了，我们在哪儿都是一样的。^None";
                    duihua += "|Player^反清复明，大家都这么说，但是如何反，又复谁的明？^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^阁下见识不凡，在下技痒，可否赐教一二？^None";
                    duihua += "|Player^恭敬不如从命！^None";
                    break;
                case "ZXylzyxdh":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【游龙庄英雄大会】^None";
                    duihua += "|Player^请问这位朋友，今日这游龙庄为何如此多人？^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^阁下居然不知道？今日这天下英雄均积聚于此，问罪那乔厉心。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^（只见一道身影掠过，游龙堂已然立着一个粗旷汉子，威风凛凛）^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^这乔厉心真然敢来，不得放过于他。^None";
                    duihua += "|Player^（这乔厉心乃是我等敬佩的英雄，今日无论如何得出手相助！）^None";
                    break;
                case "ZXyxddz":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【英雄岛大战】^None";
                    duihua += "|Player^敢问岛主：这英雄岛墙上武学可有谁练成过？^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^小子无知，这墙上武学精妙无双。岂是那么容易的事。^None";
                    duihua += "|Player^不过我看那墙面的文字弯弯扭扭，倒是像一条条虫子般。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^阁下似乎也太小看我等了吧。^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^来这英雄岛的全是武林的知名人士，也只有阁下把这文字看成小虫子！！^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^（你没有理会岛主的话语，一遍又一遍的观摩着像虫子的文字）^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^（你感觉全身经脉似乎有虫子在爬动）^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^（你慢慢失去意识，只知道任督二脉越来越火热）^None";
                    break;
                case "ZXfpgz":
                    _isZhuxianDuihua = true;
                    duihua = _setNPCZKey + "^" + _setNPCName + "^【返璞归真】^None";
                    duihua += "|Player^（你在一边歇脚，那青衣姑娘自顾自的舞动竹剑）^None";
                    duihua += "|Player^（一刺、一挑、一横均是极为简单的剑招）^None";
                    duihua += "|Player^（但不知为何，你感觉若是自己与之对招，恐不能抵御一招半式！）^None";
                    duihua += "|" + _setNPCZKey + "^" + _setNPCName + "^你愿意和我比划玩玩么？^None";
                    break;
                default:
                    break;
            }
            return duihua;
        }
    }
}
