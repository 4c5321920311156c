/*
 * Runs one turn-based battle from setup to result. OnEnable picks a stage model and music,
 * restores the saved speed, and spawns a model for every combatant. It then builds an action bar
 * ordered by speed and starts the first turn. FightQian starts each turn: it picks the actor,
 * decides between a normal attack and a juezhao, chooses the skill and targets, and hands off
 * through Yidong, ShowJuezhao, CameraTo and Attack to the hit callbacks JieshouPutongCB or
 * JieshouSpellCB. Those callbacks roll results with JisuanGF, apply them and write the battle log,
 * then IEPanduanDeath checks for a winner and returns the models home. CameraTo("Origin") then
 * calls NextXingdong, and the per-turn fields RGong, RFang, _MainSkillS and the juezhao flags
 * carry state between these steps until ClearLastHuihe resets them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using Cinemachine;

namespace EvlaVia
{
    /// <summary>
    /// Needs a scene object named SceneManagerFun and the Inspector references below.
    /// LinS.FightInfo must hold both rosters and the fight type before the object is enabled,
    /// because OnEnable reads it straight away.
    /// </summary>
    public class FightScene : MonoBehaviour
    {
        /// <summary>
        /// Found by name in Awake. It is given this component as its FightScene, and it is told to
        /// leave the fight through FightHui.
        /// </summary>
        private SceneManagerFun SMF;
        /// <summary>
        /// Every combatant still in play on both sides, sorted by Sudu from high to low. Its order
        /// is the turn order, and JieshouRenDeath removes the dead from it.
        /// </summary>
        private List<RenD> _allRenList = new List<RenD>();
        /// <summary>
        /// Multiplier on tween and wait durations: 1 at normal speed and 0.35 at fast speed. At
        /// fast speed a 0.2 s move lasts 0.07 s and a 2 s wait lasts 0.7 s.
        /// </summary>
        private float _fightSudu=1;

        /// <summary>
        /// Speed toggles: the first means normal speed and the second fast speed. ToChangeSudu
        /// reads them, and OnEnable sets them from the saved choice.
        /// </summary>
        public Toggle ToFSudu1, ToFSudu2;

        public GameObject SceneMX1, SceneMX2, SceneMX3;//战斗场景模型1 为大场景 战斗场景2 为玩家出战 3为论剑

        public Camera FightCamera;
        /// <summary>
        /// Parent of the action-bar entries. It is emptied and refilled from TempXDOne each time
        /// the bar is redrawn.
        /// </summary>
        public Transform XDParentTS;
        public GameObject TempXDOne;
        /// <summary>
        /// PVList and DVList are the home slots for player-side and enemy models, by index.
        /// PDiVList and DDiVList are the spots an attacker moves to when striking a player-side or
        /// enemy target with that slot index. Each list needs at least as many entries as its side
        /// has combatants.
        /// </summary>
        public List<Transform> PVList, DVList,PDiVList,DDiVList;
        /// <summary>
        /// Points where a player-side or enemy attacker stands while casting a juezhao that hits a
        /// whole side.
        /// </summary>
        public Transform PQuantiV, DQuantiV;
        [HideInInspector]
        public List<GameObject> _allOB;
        /// <summary>
        /// Index in _allRenList of the actor whose turn FightQian starts next.
        /// </summary>
        private int _nowXDI;
        /// <summary>
        /// Actor of the current turn. NextXingdong compares it by reference to find where the bar
        /// stands, because RGong is reset before that lookup.
        /// </summary>
        private RenD _nowXDRenD = new RenD();

        /// <summary>
        /// Attacker and single target of the current turn. JisuanGF reads these fields directly, so
        /// they must hold the pair being resolved when it is called.
        /// </summary>
        RenD RGong = new RenD();//战斗 攻
        RenD RFang = new RenD();//防
        /// <summary>
        /// Targets of a whole-side juezhao as data. _ROBFangList holds their models.
        /// </summary>
        List<RenD> FangRList = new List<RenD>();
        [HideInInspector]
        public GameObject _ROBGong;
        [HideInInspector]
        public GameObject _ROBFang;
        [HideInInspector]
        public List<GameObject> _ROBFangList;
        bool _isJiali = false;//是否发动了技能
        bool _isWuqiJuezhao = false;//武器技能绝招
        /// <summary>
        /// Bare-hand juezhao flag. FightQian leaves at most one of this flag and _isWuqiJuezhao
        /// set.
        /// </summary>
        bool _isKongshouJuezhao = false;
        /// <summary>
        /// True while the current juezhao hits a whole side. CameraTo, GetChatJuezhao and
        /// JieshouSpellCB read it.
        /// </summary>
        bool _isQuanti = false;
        JuezhaoD _GongJuezhao = new JuezhaoD();//本次攻的绝招
        /// <summary>
        /// Skill the current attack is made with. It drives sounds, effects, log text and the power
        /// and hit bonuses in JisuanGF. An empty SkillD stands for bare fists.
        /// </summary>
        SkillD _MainSkillS = new SkillD();
        /// <summary>
        /// When false, JisuanGF halves the skill's hit bonus and uses 70% of its power.
        /// </summary>
        bool _IsWeaponDuiSkill = false;//是否武器对应武功
        int _xdLS = 0;//行动连刷 计数
        /// <summary>
        /// Drawing panel shown for a player-side juezhao. EnterHua passes the difficulty and names
        /// to its FightTouch component.
        /// </summary>
        public GameObject HuaOB;
        [HideInInspector]
        public int HuaNanduI = 1;//画的难度

        public ParticleSystem FTXChenggong, FTXShibai;
        /// <summary>
        /// Banner naming the actor, inner skill, outer skill and juezhao. IEShowJuezhao shows it
        /// for two seconds, scaled by speed.
        /// </summary>
        public GameObject ShowJuezhaoOB;
        public Image ShowJZIcon;
        public Text ShowJZRGongName, ShowJZNeigongName, ShowJZWaigongName, ShowJZJuezhaoName;

        /// <summary>
        /// Tutorial panel shown on the first two player-side juezhao prompts. BtnTouchTeachOK
        /// closes it and opens the drawing.
        /// </summary>
        public GameObject TouchTeachOB;

        /// <summary>
        /// _xrDiList holds the current attacker's opponents and _xrMeList holds its own side.
        /// FightQian rebuilds both every turn, whichever side is acting.
        /// </summary>
        List<RenD> _xrDiList = new List<RenD>();
        List<RenD> _xrMeList = new List<RenD>();

        /// <summary>
        /// Destination of the attacker's move in Yidong.
        /// </summary>
        Vector3 _GtoV3 = Vector3.zero;
        /// <summary>
        /// Transform the virtual camera follows. CameraTo moves and rotates it.
        /// </summary>
        public Transform CameraTargetTS;
        public CinemachineVirtualCamera VCam;
        public Transform CameraOriginTS;
        /// <summary>
        /// Follow offsets tweened in CameraTo: the default view, a close view for single-target
        /// juezhao and a wider view for whole-side juezhao.
        /// </summary>
        private readonly Vector3 VCamOrigin = new Vector3(0, 35.3f, -32.8f);
        private readonly Vector3 VCamDanti = new Vector3(0, 12f, -20f);
        private readonly Vector3 VCamQuanti = new Vector3(0, 30f, -40f);
        [HideInInspector]
        public DG.Tweening.Tweener XuanzhuanTW;
        public Transform QuantiP, QuantiD;
        /// <summary>
        /// Lets IEPanduanDeath stop waiting for effects. Yidong and Attack clear it, and IESuoduanT
        /// sets it after 1.2 s.
        /// </summary>
        bool _isOutTime = false;
        [HideInInspector]
        public bool IsShaoxueIng=false;
        [HideInInspector]
        public bool IsFangFTXIng = false;
        /// <summary>
        /// Latest hit or support result from JisuanGF. GetChatJuezhao and GetChatFang read it, so
        /// it must be computed before those log lines are built.
        /// </summary>
        GongFangD _GFD = new GongFangD();

        /// <summary>
        /// Content of the battle log. Each entry is a copy of TempFightChatOne, and DCScrollRect is
        /// scrolled to the bottom after each addition.
        /// </summary>
        public Transform DCParentTS;
        public GameObject TempFightChatOne;
        public ScrollRect DCScrollRect;

        /// <summary>
        /// Parent for spawned hit, support and death effects.
        /// </summary>
        public Transform FTXParentTS;

        /// <summary>
        /// Log entries in the order they were added. AddFightChatOne caps the list at 30.
        /// </summary>
        List<GameObject> _DCList = new List<GameObject>();
        /// <summary>
        /// Registers this scene with SceneManagerFun so that SMF is ready before OnEnable uses it.
        /// GameObject.Find returns null when no object has that name, so the GetComponent call
        /// would then throw.
        /// </summary>
        private void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            SMF.FightScene = this;
        }
        /// <summary>
        /// Runs each time the scene is shown, so every fight gets a fresh stage, music, speed
        /// setting and roster.
        /// </summary>
        private void OnEnable()
        {
            // Hide all three stages first so that exactly one ends up active.
            SceneMX1.SetActive(false);
            SceneMX2.SetActive(false);
            SceneMX3.SetActive(false);
            TouchTeachOB.SetActive(false);

            // Qingjiao, Lueduo and Tiguan fights use the second stage, LunjianTZ uses the third,
            // and every other fight type uses the first.
            switch (LinS.FightInfo.FightType)
            {
                case EnumFightType.Qingjiao:
                case EnumFightType.Lueduo:
                case EnumFightType.Tiguan:
                    SceneMX2.SetActive(true);
                    break;
                case EnumFightType.LunjianTZ:
                    SceneMX3.SetActive(true);
                    break;
                default:
                    SceneMX1.SetActive(true);
                    break;
            }

            // The float Random.Range includes both ends, so about 60% of fights play F1 and the
            // rest play F2.
            float mFSuiji = UnityEngine.Random.Range(0f, 100f);
            if (mFSuiji <= 60)
            {
                AudioController.PlayMusic("F1", 1, 0, 0);
            }
            else
            {
                AudioController.PlayMusic("F2", 1, 0, 0);
            }

            SMF.ShowNewbieZY(false);//隐藏新手注意

            //设置速度
            if (PlayerPrefs.HasKey("DBDZM1FightSudu"))
            {
                // A stored 1 means normal speed, and any other stored value selects fast speed.
                // LinS.FightSudu gets 1 or 2.5, alongside _fightSudu set to 1 or 0.35.
                if (PlayerPrefs.GetInt("DBDZM1FightSudu") == 1)
                {
                    ToFSudu2.isOn = false;
                    ToFSudu1.isOn = true;
                    _fightSudu = 1;
                    LinS.FightSudu = 1;
                }
                else
                {
                    ToFSudu2.isOn = true;
                    ToFSudu1.isOn = false;
                    _fightSudu = 0.35f;
                    LinS.FightSudu = 2.5f;
                }
            }
            else
            {
                // No choice has been saved yet, so the fight defaults to normal speed.
                _fightSudu = 1;
                ToFSudu2.isOn = false;
                ToFSudu1.isOn = true;
                LinS.FightSudu = 1;
            }
            // The drawing panel and the juezhao banner start hidden in every fight.
            HuaOB.SetActive(false);
            ShowJuezhaoOB.SetActive(false);
            ZInit();
        }
        /// <summary>
        /// F4 ends the fight at once as a player win and F5 as a loss, both through JieshuFight.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.F4))
            {
                JieshuFight(true);
            }
            if (Input.GetKeyDown(KeyCode.F5))
            {
                JieshuFight(false);
            }
        }
        /// <summary>
        /// Refreshes every combatant's data and gathers both sides into _allRenList. It then spawns
        /// models and builds the action bar, which starts the first turn. Players are refreshed
        /// with a factor of 1 and enemies with LinS.FightInfo.GuaiHPBi.
        /// </summary>
        public void ZInit()
        {
            _allRenList.Clear();

            for (int i = 0; i < LinS.FightInfo.PList.Count; i++)
            {
                RenFun.GO.RefreshRenD(LinS.FightInfo.PList[i], 1);
                _allRenList.Add(LinS.FightInfo.PList[i]);
            }
            for (int i = 0; i < LinS.FightInfo.DList.Count; i++)
            {
                RenFun.GO.RefreshRenD(LinS.FightInfo.DList[i], LinS.FightInfo.GuaiHPBi);
                _allRenList.Add(LinS.FightInfo.DList[i]);
            }

            // Models must exist before SetXingdongtiao, because it ends in FightQian, which looks
            // models up through GetOBFromRenD.
            SetMoxing();
            SetXingdongtiao();
        }
        /// <summary>
        /// Toggle handler. It saves the choice under the key OnEnable reads and applies it at once,
        /// so tweens started afterwards use the new _fightSudu. If neither toggle is on, normal
        /// speed is stored.
        /// </summary>
        public void ToChangeSudu()
        {
            if (ToFSudu1.isOn)
            {
                PlayerPrefs.SetInt("DBDZM1FightSudu", 1);
                _fightSudu = 1;
                LinS.FightSudu = 1;
            }
            else
            {
                if (ToFSudu2.isOn)
                {
                    PlayerPrefs.SetInt("DBDZM1FightSudu", 2);
                    _fightSudu = 0.35f;
                    LinS.FightSudu = 2.5f;
                }
                else
                {
                    PlayerPrefs.SetInt("DBDZM1FightSudu", 1);
                    _fightSudu = 1;
                    LinS.FightSudu = 1;
                }
            }
            PlayerPrefs.Save();
        }
        /// <summary>
        /// Sorts the combatants by Sudu and draws one bar entry for each, then starts the first
        /// turn. With one combatant or none it returns before drawing the bar or calling FightQian.
        /// </summary>
        private void SetXingdongtiao()
        {
            if (_allRenList.Count <= 1)
            {
                return;
            }
            // Sorts by Sudu from high to low: Sudu 80, 120 and 95 become 120, 95, 80, and index 0
            // acts first. List.Sort is not stable, so combatants with equal Sudu may come out in
            // either order.
            _allRenList.Sort((RenD a, RenD b) =>
             {
                 return b.Sudu.CompareTo(a.Sudu);
             });
            ZFun.GO.ClearZiOB(XDParentTS);
            bool mIsPlayerSide = false;
            for (int i = 0; i < _allRenList.Count; i++)
            {
                GameObject mOB = Instantiate(TempXDOne, XDParentTS);
                mOB.SetActive(true);
                // Player and player-disciple entries are drawn as the player's side.
                if (_allRenList[i].IsPlayer || _allRenList[i].IsPlayerDizi)
                {
                    mIsPlayerSide = true;
                }
                else
                {
                    mIsPlayerSide = false;
                }
                // Each entry gets its combatant, its position in turn order and its side.
                mOB.GetComponent<OnTempXingdongOne>().ZInit(_allRenList[i], i, mIsPlayerSide);
            }

            // The first turn starts at once, without the 0.2 s pause used between later turns.
            FightQian();
        }
        /// <summary>
        /// Starts a new round. It sorts again by current Sudu so that speed changes from the last
        /// round take effect, redraws the bar, writes a blank log line and starts the next turn
        /// after 0.2 s.
        /// </summary>
        private void RefreshXingdongtiao()
        {
            if (_allRenList.Count <= 1)
            {
                return;
            }
            _allRenList.Sort((RenD a, RenD b) =>
            {
                return b.Sudu.CompareTo(a.Sudu);
            });
            ZFun.GO.ClearZiOB(XDParentTS);
            bool mIsPlayerSide = false;
            for (int i = 0; i < _allRenList.Count; i++)
            {
                GameObject mOB = Instantiate(TempXDOne, XDParentTS);
                mOB.SetActive(true);
                if (_allRenList[i].IsPlayer || _allRenList[i].IsPlayerDizi)
                {
                    mIsPlayerSide = true;
                }
                else
                {
                    mIsPlayerSide = false;
                }
                mOB.GetComponent<OnTempXingdongOne>().ZInit(_allRenList[i], i, mIsPlayerSide);
            }

            // A blank log entry separates the text of successive turns.
            AddFightChatOne(" ");
            StartCoroutine(IEEnterFightQianWait());
        }
        /// <summary>
        /// Moves on to the next actor after a turn ends. CameraTo calls it once the camera is back
        /// at the default view, and FightQian calls it directly when the actor has the Hunmi buff.
        /// </summary>
        private void NextXingdong()
        {
            // Clear the finished turn's attacker, targets and juezhao state before the next actor
            // is chosen.
            ClearLastHuihe();
            // The last actor in speed order has just acted, so the round is over.
            if (_nowXDRenD == _allRenList[_allRenList.Count - 1])
            {
                _nowXDI = 0;

                //处理BUFF 20181030
                for (int i = 0; i < _allOB.Count; i++)
                {
                    // Every model's buffs advance once per round, before the sort.
                    _allOB[i].GetComponent<OnFightRen>().BuffsTick();
                }
                RefreshXingdongtiao();
            }
            else //行动后移一步 然后等下一回合后 刷新
            {
                // Mid-round: redraw the bar. The position is found by reference rather than by
                // adding one to _nowXDI, so a combatant removed by JieshouRenDeath does not shift
                // the next turn onto the wrong actor.
                ZFun.GO.ClearZiOB(XDParentTS);
                bool mIsPlayerSide = false;
                bool mIsXDOK = true;
                for (int i = 0; i < _allRenList.Count; i++)
                {
                    GameObject mOB = Instantiate(TempXDOne, XDParentTS);
                    mOB.SetActive(true);
                    if (_allRenList[i].IsPlayer || _allRenList[i].IsPlayerDizi)
                    {
                        mIsPlayerSide = true;
                    }
                    else
                    {
                        mIsPlayerSide = false;
                    }

                    mOB.GetComponent<OnTempXingdongOne>().ZInit(_allRenList[i], i, mIsPlayerSide);
                    // SetXingdong receives true for the actor who just acted and every entry
                    // before it, and false for every entry after it.
                    mOB.GetComponent<OnTempXingdongOne>().SetXingdong(mIsXDOK);
                    // Example: with four combatants and the actor at index 1, entries 0 and 1 get
                    // true, entries 2 and 3 get false, and _nowXDI becomes 2.
                    if (_nowXDRenD == _allRenList[i])
                    {
                        mIsXDOK = false;

                        // Wraps the index back to 0 when the actor is the last entry.
                        if (i >= _allRenList.Count - 1)
                        {
                            _nowXDI = 0;
                        }
                        else
                        {
                            _nowXDI = i + 1;
                        }
                    }
                }
                AddFightChatOne(" ");
                StartCoroutine(IEEnterFightQianWait());

            }
        }
        /// <summary>
        /// Short pause so the redrawn bar and log line show before the next turn begins.
        /// </summary>
        IEnumerator IEEnterFightQianWait()
        {
            yield return new WaitForSeconds(0.2f);
            FightQian();
        }
        /// <summary>
        /// Assigns new objects instead of clearing the old ones. FangRList may be the same list
        /// object as _xrMeList or _xrDiList, and clearing it would empty that side list too.
        /// </summary>
        private void ClearLastHuihe()
        {
            RGong = new RenD();
            RFang = new RenD();
            _ROBFangList = new List<GameObject>();
            FangRList = new List<RenD>();
            _isJiali = false;
            _isWuqiJuezhao = false;
            _isKongshouJuezhao = false;
            _GongJuezhao = new JuezhaoD();
            _isQuanti = false;
            _MainSkillS = new SkillD();
            _IsWeaponDuiSkill = false;
        }
        /// <summary>
        /// Spawns each combatant's model from Resources (LinS.RenMoxing plus its MoxingZKey) under
        /// its home slot, at local zero with no rotation, and registers it in _allOB.
        /// IEPanduanDeath sends models home with DOLocalMove(Vector3.zero), which depends on this
        /// parenting.
        /// </summary>
        private void SetMoxing() //设置双方模型
        {
            for (int i = 0; i < LinS.FightInfo.PList.Count; i++)
            {
                GameObject mOB = Instantiate(Resources.Load<GameObject>(LinS.RenMoxing + LinS.FightInfo.PList[i].MoxingZKey),
                    PVList[i]);
                mOB.transform.localPosition = Vector3.zero;
                mOB.transform.localRotation = Quaternion.Euler(Vector3.zero);

                // The slot index i is passed to OnFightRen along with the combatant's data.
                mOB.GetComponent<OnFightRen>().ZInit(LinS.FightInfo.PList[i], i);

                _allOB.Add(mOB);
            }
            for (int i = 0; i < LinS.FightInfo.DList.Count; i++)
            {
                GameObject mOB = Instantiate(Resources.Load<GameObject>(LinS.RenMoxing + LinS.FightInfo.DList[i].MoxingZKey),
                    DVList[i]);
                mOB.transform.localPosition = Vector3.zero;
                mOB.transform.localRotation = Quaternion.Euler(Vector3.zero);

                mOB.GetComponent<OnFightRen>().ZInit(LinS.FightInfo.DList[i], i);

                _allOB.Add(mOB);
            }
        }
        /// <summary>
        /// Starts one turn. It picks the actor at _nowXDI, applies start-of-turn healing, decides
        /// whether a juezhao is used and chooses the main skill and targets. It then either pauses
        /// for the player's drawing or moves the attacker through Yidong.
        /// </summary>
        private void FightQian()
        {
            float mFSuiji = 0;
            _xdLS = 0;
            // _nowXDRenD keeps this actor after ClearLastHuihe resets RGong, so that NextXingdong
            // can find it.
            RGong = _allRenList[_nowXDI];
            _nowXDRenD = RGong;
            _ROBGong = GetOBFromRenD(RGong);
            // An actor with the Hunmi buff loses the turn, and control goes straight to
            // NextXingdong.
            if (ZFun.GO.IsBuffListHave(_ROBGong.GetComponent<OnFightRen>().MeBuffList, EnumBuff.Hunmi))
            {
                NextXingdong();
                return;
            }

            #region 判断要施展的绝招
            // Teji TXiantian restores 10% of max HP and max mana at the start of each of the
            // actor's turns, capped at the maximum. MaxHP 1000 with HP 950 gives 950 + 100 = 1050,
            // capped to 1000. The int cast truncates, so MaxHP 95 heals 9.
            if (RGong.ZBTeji != null && RGong.ZBTeji.ZKey == "TXiantian")
            {
                RGong.HP += (int)(RGong.MaxHP * 0.1f);
                if (RGong.HP > RGong.MaxHP)
                {
                    RGong.HP = RGong.MaxHP;
                }
                RGong.Mana += (int)(RGong.MaxMana * 0.1f);
                if (RGong.Mana > RGong.MaxMana)
                {
                    RGong.Mana = RGong.MaxMana;
                }
            }
            // TFoguang restores 15% of max HP in the same way.
            if (RGong.ZBTeji != null && RGong.ZBTeji.ZKey == "TFoguang")
            {
                RGong.HP += (int)(RGong.MaxHP * 0.15f);
                if (RGong.HP > RGong.MaxHP)
                {
                    RGong.HP = RGong.MaxHP;
                }
            }

            // A juezhao or a Jiali boost needs an equipped inner skill; without one, every turn is
            // a normal attack. This also ensures ZBNeigong is set whenever _isJiali is true, which
            // GetChatPutong and JisuanGF rely on.
            if (RGong.ZBNeigong != null && RGong.ZBNeigong.ZKey.Length > 0)
            {
                // An actor that used a juezhao on its previous turn cannot use one now.
                // ShowJuezhao set the flag, and clearing it here lets the following turn use one
                // again.
                if (_ROBGong.GetComponent<OnFightRen>().IsJustJuezhao)
                {
                    _isWuqiJuezhao = false;
                    _isKongshouJuezhao = false;
                    _ROBGong.GetComponent<OnFightRen>().IsJustJuezhao = false;
                }
                else if (_ROBGong.GetComponent<OnFightRen>().IsBiSpell())
                {
                    // IsBiSpell skips the Jiali roll. A skill qualifies when it has at least one
                    // juezhao and mana is strictly above Level × Pinzhi × 3. For Level 5 and a
                    // Pinzhi with integer value 3, mana must exceed 45.
                    if (RGong.ZBWuqi != null && RGong.ZBWuqi.ZKey != string.Empty && RGong.ZBWuqi.JuezhaoList.Count > 0
                        && RGong.Mana > RGong.ZBWuqi.Level * (int)RGong.ZBWuqi.Pinzhi * 3)
                    {
                        _isWuqiJuezhao = true;
                    }
                    if (RGong.ZBKongshou != null && RGong.ZBKongshou.ZKey != string.Empty && RGong.ZBKongshou.JuezhaoList.Count > 0
                        && RGong.Mana > RGong.ZBKongshou.Level * (int)RGong.ZBKongshou.Pinzhi * 3)
                    {
                        _isKongshouJuezhao = true;
                    }
                    // When both skills qualify, actors with the Quanzhang or Zhitui aptitude use the
                    // bare-hand skill and everyone else uses the weapon skill, so at most one flag
                    // stays set.
                    if (_isWuqiJuezhao && _isKongshouJuezhao)
                    {
                        if (RGong.XishuType == EnumXishuType.Quanzhang || RGong.XishuType == EnumXishuType.Zhitui)
                        {
                            _isKongshouJuezhao = true;
                            _isWuqiJuezhao = false;
                        }
                        else
                        {
                            _isKongshouJuezhao = false;
                            _isWuqiJuezhao = true;
                        }
                    }
                }
                else
                {
                    // Jiali roll: JialiJilv is a fraction, so 0.3 gives a 30% chance. Only a
                    // passing roll can lead to a juezhao on this path. _isJiali also raises the
                    // damage factor in JisuanGF.
                    mFSuiji = UnityEngine.Random.Range(0f, 100f);
                    if (mFSuiji < (RGong.JialiJilv * 100f))//发动加力
                    {
                        _xdLS += 1;
                        _isJiali = true;
                        if (RGong.ZBWuqi != null && RGong.ZBWuqi.ZKey != string.Empty && RGong.ZBWuqi.JuezhaoList.Count > 0
                                                && RGong.Mana > RGong.ZBWuqi.Level * (int)RGong.ZBWuqi.Pinzhi * 3)
                        {
                            _isWuqiJuezhao = true;
                        }
                        if (RGong.ZBKongshou != null && RGong.ZBKongshou.ZKey != string.Empty && RGong.ZBKongshou.JuezhaoList.Count > 0
                            && RGong.Mana > RGong.ZBKongshou.Level * (int)RGong.ZBKongshou.Pinzhi * 3)
                        {
                            _isKongshouJuezhao = true;
                        }
                        if (_isWuqiJuezhao && _isKongshouJuezhao)
                        {
                            if (RGong.XishuType == EnumXishuType.Quanzhang || RGong.XishuType == EnumXishuType.Zhitui)
                            {
                                _isKongshouJuezhao = true;
                                _isWuqiJuezhao = false;
                            }
                            else
                            {
                                _isKongshouJuezhao = false;
                                _isWuqiJuezhao = true;
                            }
                        }
                    }
                }
            }
            // Pick one juezhao at random. The int Random.Range excludes its upper bound, so every
            // index is valid. At most one flag is still set here, so at most one of the two picks
            // happens.
            if (_isWuqiJuezhao)
            {
                _GongJuezhao = RGong.ZBWuqi.JuezhaoList[UnityEngine.Random.Range(0, RGong.ZBWuqi.JuezhaoList.Count)];
                HuaNanduI = ZFun.GO.GetHuaNanduFromSkill(RGong.ZBWuqi);
            }
            if (_isKongshouJuezhao)
            {
                _GongJuezhao = RGong.ZBKongshou.JuezhaoList[UnityEngine.Random.Range(0, RGong.ZBKongshou.JuezhaoList.Count)];
                HuaNanduI = ZFun.GO.GetHuaNanduFromSkill(RGong.ZBKongshou);
            }
            // A juezhao uses its own skill as the main skill; otherwise the skill follows the
            // equipped weapon.
            if (_isWuqiJuezhao)
            {
                _MainSkillS = RGong.ZBWuqi;
            }
            else if (_isKongshouJuezhao)
            {
                _MainSkillS = RGong.ZBKongshou;
            }
            else
            {
                // With a weapon, the outer skill whose Type name matches the weapon's Type name is
                // used and counts as matched. The weapon is checked against ZBWuqi before
                // ZBKongshou.
                if (RGong.ZBWeapon != null && RGong.ZBWeapon.ZKey.Length > 0)
                {
                    _IsWeaponDuiSkill = true;
                    if (RGong.ZBWeapon.Type.ToString() == RGong.ZBWuqi.Type.ToString())
                    {
                        _MainSkillS = RGong.ZBWuqi;
                    }
                    else if (RGong.ZBWeapon.Type.ToString() == RGong.ZBKongshou.Type.ToString())
                    {
                        _MainSkillS = RGong.ZBKongshou;
                    }
                    else
                    {
                        // The weapon matches neither skill, so the bare-hand skill is used
                        // unmatched. With no bare-hand skill, an empty skill stands for bare
                        // fists.
                        _IsWeaponDuiSkill = false;

                        if (RGong.ZBKongshou != null && RGong.ZBKongshou.ZKey != string.Empty)
                        {
                            _MainSkillS = RGong.ZBKongshou;
                        }
                        else
                        {
                            _MainSkillS = new SkillD();
                        }
                    }
                }
                else
                {
                    // No weapon: the bare-hand skill is used if there is one, and it never counts
                    // as matched.
                    _IsWeaponDuiSkill = false;
                    if (RGong.ZBKongshou != null && RGong.ZBKongshou.ZKey.Length > 0)
                    {
                        _MainSkillS = RGong.ZBKongshou;
                    }
                    else
                    {
                        _MainSkillS = new SkillD();
                    }
                }
            }

            // Split the combatants relative to the attacker: _xrMeList is its own side and
            // _xrDiList the other side, whichever side is acting.
            _xrDiList = new List<RenD>();
            _xrMeList = new List<RenD>();
            if (RGong.IsPlayer || RGong.IsPlayerDizi)
            {
                for (int i = 0; i < _allRenList.Count; i++)
                {
                    if (_allRenList[i].IsPlayer || _allRenList[i].IsPlayerDizi)
                    {
                        _xrMeList.Add(_allRenList[i]);
                    }
                    else
                    {
                        _xrDiList.Add(_allRenList[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _allRenList.Count; i++)
                {
                    if (_allRenList[i].IsPlayer || _allRenList[i].IsPlayerDizi)
                    {
                        _xrDiList.Add(_allRenList[i]);
                    }
                    else
                    {
                        _xrMeList.Add(_allRenList[i]);
                    }
                }
            }

            // Whole-side juezhao: heal, mana and buff moves target the attacker's side, and all
            // others target the opposing side. Models are collected from _allOB by their side
            // flags, independent of the order in FangRList.
            if (_isWuqiJuezhao || _isKongshouJuezhao)
            {
                if (_GongJuezhao.IsQuanti)
                {
                    _isQuanti = true;
                    if (_GongJuezhao.Type == EnumJuezhaoType.HuifuHP || _GongJuezhao.Type == EnumJuezhaoType.HuifuMana || _GongJuezhao.Type == EnumJuezhaoType.BUFF)
                    {
                        // FangRList refers to the same list object as _xrMeList here, not a copy.
                        FangRList = _xrMeList;
                        if (RGong.IsPlayer || RGong.IsPlayerDizi)
                        {
                            foreach (var item in _allOB)
                            {
                                if (item.GetComponent<OnFightRen>().MeRenD.IsPlayer || item.GetComponent<OnFightRen>().MeRenD.IsPlayerDizi)
                                {
                                    _ROBFangList.Add(item);
                                }
                            }
                        }
                        else
                        {
                            foreach (var item in _allOB)
                            {
                                if (item.GetComponent<OnFightRen>().MeRenD.IsPlayer || item.GetComponent<OnFightRen>().MeRenD.IsPlayerDizi)
                                {

                                }
                                else
                                {
                                    _ROBFangList.Add(item);
                                }
                            }
                        }

                    }
                    else
                    {
                        FangRList = _xrDiList;
                        if (RGong.IsPlayer || RGong.IsPlayerDizi)
                        {
                            foreach (var item in _allOB)
                            {
                                if (item.GetComponent<OnFightRen>().MeRenD.IsPlayer || item.GetComponent<OnFightRen>().MeRenD.IsPlayerDizi)
                                {

                                }
                                else
                                {
                                    _ROBFangList.Add(item);
                                }
                            }
                        }
                        else
                        {
                            foreach (var item in _allOB)
                            {
                                if (item.GetComponent<OnFightRen>().MeRenD.IsPlayer || item.GetComponent<OnFightRen>().MeRenD.IsPlayerDizi)
                                {
                                    _ROBFangList.Add(item);
                                }

                            }
                        }
                    }
                }
                else
                {
                    // Single-target juezhao. A heal goes to the ally with the least HP, a mana
                    // restore to the ally with the least mana, and a buff to a random ally.
                    // Offensive moves hit the opponent with the least HP 75% of the time and a
                    // random opponent otherwise. The sorts run on copies, so the side lists keep
                    // their speed order.
                    _isQuanti = false;
                    List<RenD> mRDSOR = new List<RenD>();
                    if (_GongJuezhao.Type == EnumJuezhaoType.HuifuHP || _GongJuezhao.Type == EnumJuezhaoType.HuifuMana || _GongJuezhao.Type == EnumJuezhaoType.BUFF)
                    {
                        if (_GongJuezhao.Type == EnumJuezhaoType.HuifuHP)
                        {
                            // Ascending sort: with ally HP 300, 120 and 500, index 0 is the 120-HP
                            // ally, who may be the attacker itself.
                            mRDSOR = new List<RenD>(_xrMeList);
                            mRDSOR.Sort((RenD a, RenD b) =>
                             {
                                 return a.HP.CompareTo(b.HP);
                             });
                            RFang = mRDSOR[0];
                            _ROBFang = GetOBFromRenD(RFang);
                        }
                        else if (_GongJuezhao.Type == EnumJuezhaoType.HuifuMana)
                        {
                            mRDSOR = new List<RenD>(_xrMeList);
                            mRDSOR.Sort((RenD a, RenD b) =>
                            {
                                return a.Mana.CompareTo(b.Mana);
                            });
                            RFang = mRDSOR[0];
                            _ROBFang = GetOBFromRenD(RFang);
                        }
                        else
                        {
                            // A buff goes to a random member of the attacker's own side.
                            RFang = _xrMeList[UnityEngine.Random.Range(0, _xrMeList.Count)];
                            _ROBFang = GetOBFromRenD(RFang);
                        }
                    }
                    else if (UnityEngine.Random.Range(0f, 100f) < 75f)
                    {
                        // 75% of the time the opponent with the lowest HP is attacked.
                        mRDSOR = new List<RenD>(_xrDiList);
                        mRDSOR.Sort((RenD a, RenD b) =>
                        {
                            return a.HP.CompareTo(b.HP);
                        });

                        RFang = mRDSOR[0];
                        _ROBFang = GetOBFromRenD(RFang);
                    }
                    else
                    {
                        // The other 25% of the time any opponent may be chosen.
                        RFang = _xrDiList[UnityEngine.Random.Range(0, _xrDiList.Count)];
                        _ROBFang = GetOBFromRenD(RFang);
                    }
                }
            }
            else
            {
                // Normal attack: the same target rules as a single-target juezhao, keyed on the
                // type of the fresh _GongJuezhao left by ClearLastHuihe.
                _isQuanti = false;
                List<RenD> mRDSOR = new List<RenD>();
                if (_GongJuezhao.Type == EnumJuezhaoType.HuifuHP || _GongJuezhao.Type == EnumJuezhaoType.HuifuMana || _GongJuezhao.Type == EnumJuezhaoType.BUFF)
                {
                    if (_GongJuezhao.Type == EnumJuezhaoType.HuifuHP)
                    {
                        mRDSOR = new List<RenD>(_xrMeList);
                        mRDSOR.Sort((RenD a, RenD b) =>
                        {
                            return a.HP.CompareTo(b.HP);
                        });
                        RFang = mRDSOR[0];
                        _ROBFang = GetOBFromRenD(RFang);
                    }
                    else if (_GongJuezhao.Type == EnumJuezhaoType.HuifuMana)
                    {
                        mRDSOR = new List<RenD>(_xrMeList);
                        mRDSOR.Sort((RenD a, RenD b) =>
                        {
                            return a.Mana.CompareTo(b.Mana);
                        });
                        RFang = mRDSOR[0];
                        _ROBFang = GetOBFromRenD(RFang);
                    }
                    else
                    {
                        RFang = _xrMeList[UnityEngine.Random.Range(0, _xrMeList.Count)];
                        _ROBFang = GetOBFromRenD(RFang);
                    }
                }
                else if (UnityEngine.Random.Range(0f, 100f) < 75f)
                {
                    mRDSOR = new List<RenD>(_xrDiList);
                    mRDSOR.Sort((RenD a, RenD b) =>
                    {
                        return a.HP.CompareTo(b.HP);
                    });

                    RFang = mRDSOR[0];
                    _ROBFang = GetOBFromRenD(RFang);
                }
                else
                {
                    RFang = _xrDiList[UnityEngine.Random.Range(0, _xrDiList.Count)];
                    _ROBFang = GetOBFromRenD(RFang);
                }
            }

            #endregion
            //发动绝招弹出提示
            if (_isWuqiJuezhao || _isKongshouJuezhao)
            {
                // A player-side juezhao pauses here for the drawing minigame, while enemy juezhao
                // and normal attacks go straight to Yidong. The turn continues through EnterHua
                // and then JieshouHuatuOK or JieshouHuatuFail, each of which ends in Yidong.
                if (RGong.IsPlayer || RGong.IsPlayerDizi)
                {
                    if (_GongJuezhao.ZKey.Length > 0 && _MainSkillS.ZKey.Length > 0)
                    {
                        AudioController.Play("GetTask");
                        // Tutorial counter DBDZM1FightTS: on the first prompt the key is absent
                        // and is set to 1, and on the second prompt it is set to 2. The tutorial
                        // panel shows on both of those prompts. From the third prompt on, the
                        // drawing opens directly.
                        if (!PlayerPrefs.HasKey("DBDZM1FightTS")||PlayerPrefs.GetInt("DBDZM1FightTS") < 2)
                        {
                            if (!PlayerPrefs.HasKey("DBDZM1FightTS"))
                            {
                                PlayerPrefs.SetInt("DBDZM1FightTS", 1);
                                PlayerPrefs.Save();
                            }
                            else
                            {
                               
                                PlayerPrefs.SetInt("DBDZM1FightTS", 2);
                                PlayerPrefs.Save();
                            }

                            TouchTeachOB.SetActive(true);
                        }
                        else
                        {
                            EnterHua(HuaNanduI);//填绝招画
                        }
                        // Return here so that the attacker does not move until the drawing result
                        // arrives.
                        return;
                    }
                }
            }
            Yidong();
        }
        /// <summary>
        /// Button handler for the tutorial panel. It closes the panel and opens the drawing at the
        /// difficulty chosen in FightQian.
        /// </summary>
        public void BtnTouchTeachOK()
        {
            AudioController.Play("Button1");
            TouchTeachOB.SetActive(false);
            EnterHua(HuaNanduI);//填绝招画
        }
        /// <summary>
        /// Shows the drawing panel and passes the difficulty together with the actor, skill and
        /// juezhao names for display.
        /// </summary>
        public void EnterHua(int CoI)
        {
            HuaOB.SetActive(true);
            HuaOB.GetComponent<FightTouch>().ZInit(CoI, RGong.Name, _MainSkillS.Name, _GongJuezhao.Name);
        }
        /// <summary>
        /// Plays the success or failure particles and resumes the turn by moving the attacker.
        /// </summary>
        private void ShowTouchFTX(bool CoIsSuccess)
        {
            if (CoIsSuccess)
            {
                FTXChenggong.Play();
            }
            else
            {
                FTXShibai.Play();
            }
            Yidong();
        }
        /// <summary>
        /// A failed drawing turns the juezhao into a normal attack on a random opponent.
        /// _MainSkillS and _isJiali keep their values, so the attack still uses the juezhao's
        /// skill.
        /// </summary>
        public void JieshouHuatuFail()//当画图失败时
        {
            _isQuanti = false;
            _isWuqiJuezhao = false;
            _isKongshouJuezhao = false;
            _GongJuezhao = new JuezhaoD();

            RFang = _xrDiList[UnityEngine.Random.Range(0, _xrDiList.Count)];
            _ROBFang = GetOBFromRenD(RFang);

            ShowTouchFTX(false);
        }
        public void JieshouHuatuOK()
        {
            ShowTouchFTX(true);
        }

        /// <summary>
        /// Moves the attacker into striking position, then calls ShowJuezhao. A whole-side juezhao
        /// goes to its own side's casting point. Any other attack goes to the approach spot
        /// matching the target's slot index (MeWeiZiI) on the target's side. The move lasts 0.2 s
        /// at normal speed and 0.07 s at fast speed.
        /// </summary>
        private void Yidong()
        {
            _isOutTime = false;
            if (_isWuqiJuezhao || _isKongshouJuezhao)
            {
                if (_GongJuezhao.IsQuanti)
                {
                    if (RGong.IsPlayer || RGong.IsPlayerDizi)
                    {
                        // The player side casts from PQuantiV and the enemy side from DQuantiV.
                        _GtoV3 = PQuantiV.position;
                    }
                    else
                    {
                        _GtoV3 = DQuantiV.position;
                    }
                    _ROBGong.transform.DOMove(_GtoV3, 0.2f * _fightSudu).OnComplete(
                        () => ShowJuezhao());
                    return;
                }
            }
            // Player-side attackers use the enemy-side approach spots, and enemy attackers use the
            // player-side spots.
            if (RGong.IsPlayer || RGong.IsPlayerDizi)
            {
                _GtoV3 = DDiVList[_ROBFang.GetComponent<OnFightRen>().MeWeiZiI].position;
            }
            else
            {
                _GtoV3 = PDiVList[_ROBFang.GetComponent<OnFightRen>().MeWeiZiI].position;
            }
            _ROBGong.transform.DOMove(_GtoV3, 0.2f * _fightSudu).OnComplete(
                () => ShowJuezhao());

        }
        /// <summary>
        /// A normal attack swings at once. A juezhao first shows the banner and marks the actor so
        /// that its next turn cannot use a juezhao.
        /// </summary>
        private void ShowJuezhao()
        {
            if (!_isWuqiJuezhao && !_isKongshouJuezhao)
            {
                Attack();
            }
            else//显示内功 绝招
            {
                // The portrait loads from Resources at LinS.RenIcon plus PICZKey, and the actor's
                // name is coloured by its Pinzhi.
                ShowJZIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + RGong.PICZKey);
                ShowJZRGongName.text = RGong.Name;
                ShowJZRGongName.color = ZFun.GO.GetColorFromPinzhi(RGong.Pinzhi);
                ShowJZNeigongName.text = RGong.ZBNeigong.Name;
                if (_isWuqiJuezhao)
                {
                    ShowJZWaigongName.text = RGong.ZBWuqi.Name;
                }
                else
                {
                    ShowJZWaigongName.text = RGong.ZBKongshou.Name;
                }
                ShowJZJuezhaoName.text = _GongJuezhao.Name;
                ShowJuezhaoOB.SetActive(true);
                _ROBGong.GetComponent<OnFightRen>().IsJustJuezhao = true;

                //摄像机转向center
                StartCoroutine(IEShowJuezhao());
            }
        }
        /// <summary>
        /// Keeps the banner up for 2 s (0.7 s at fast speed), then swings the camera to the
        /// single-target or whole-side view. CameraTo then starts the attack.
        /// </summary>
        IEnumerator IEShowJuezhao()
        {
            yield return new WaitForSeconds(2 * _fightSudu);
            ShowJuezhaoOB.SetActive(false);
            if (_GongJuezhao.IsQuanti)
            {
                CameraTo("Quanti");
            }
            else
            {
                CameraTo("Danti");
            }
        }
        /// <summary>
        /// Moves the follow target to the chosen point and tweens the follow offset over 0.6 s,
        /// scaled by speed; any other string leaves both at zero. When the move finishes, "Origin"
        /// resets the rotation, stops all tweens and hands over to NextXingdong. The other modes
        /// start the orbit and call Attack.
        /// </summary>
        private void CameraTo(string CoS) //Origin 翻到原始视角 Danti 绝招单体 Quanti 绝招全体
        {
            Vector3 mV = Vector3.zero;
            Vector3 mVC = Vector3.zero;
            switch (CoS)
            {
                case "Origin":
                    mV = CameraOriginTS.position;
                    mVC = VCamOrigin;
                    break;
                case "Danti":
                    // The single-target view centres on the attacker.
                    mV = _ROBGong.transform.position;
                    mVC = VCamDanti;
                    break;
                case "Quanti":
                    if (RGong.IsPlayer || RGong.IsPlayerDizi)
                    {
                        mV = PQuantiV.position;
                    }
                    else
                    {
                        mV = DQuantiV.position;
                    }
                    mVC = VCamQuanti;
                    break;
                default:
                    break;
            }

            // The follow offset is a field on the Cinemachine transposer, not a transform value,
            // so it is tweened through a getter and a setter.
            DOTween.To(() => VCam.GetCinemachineComponent<CinemachineTransposer
       >().m_FollowOffset, x => VCam.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset = x, mVC, 0.6f * _fightSudu);
            // Origin turns the target back to zero. Juezhao views yaw it −20° for a player-side
            // attacker and +20° for an enemy attacker.
            if (CoS == "Origin")
            {
                CameraTargetTS.DORotate(Vector3.zero, 0.4f * _fightSudu);
            }
            else if (_isKongshouJuezhao || _isWuqiJuezhao)
            {
                if (RGong.IsPlayer || RGong.IsPlayerDizi)
                {
                    CameraTargetTS.DORotate(new Vector3(0, -20f, 0), 0.4f * _fightSudu);
                }
                else
                {
                    CameraTargetTS.DORotate(new Vector3(0, 20f, 0), 0.4f * _fightSudu);
                }
            }
            // A whole-side juezhao also starts a ±60° turn on the same transform. _isQuanti is
            // still set when "Origin" is requested, so this turn also starts on the way back.
            if (_isQuanti)
            {

                if (RGong.IsPlayer || RGong.IsPlayerDizi)
                {
                    CameraTargetTS.DORotate(new Vector3(0, 60f, 0f), 0.4f * _fightSudu);
                }
                else
                {
                    CameraTargetTS.DORotate(new Vector3(0, -60f, 0f), 0.4f * _fightSudu);
                }
            }

            CameraTargetTS.DOMove(mV, 0.4f * _fightSudu).OnComplete(() =>
            {
                if (CoS == "Origin")
                {
                    // Force the exact default rotation, because the rotate tweens started above
                    // may still be running.
                    CameraTargetTS.localRotation = Quaternion.Euler(Vector3.zero);

                    // Stops every DOTween tween, including the orbit in XuanzhuanTW, before the
                    // next turn starts.
                    DOTween.KillAll();
                    NextXingdong();
                }
                else
                {
                    // Both branches start the same ±105° orbit over 2 s (0.7 s at fast speed),
                    // with the sign set by the attacker's side.
                    if (_isKongshouJuezhao || _isWuqiJuezhao)
                    {
                        if (!_isQuanti)
                        {
                            if (RGong.IsPlayer || RGong.IsPlayerDizi)
                            {
                                XuanzhuanTW = CameraTargetTS.DORotate(new Vector3(0, 105, 0), 2 * _fightSudu);
                            }
                            else
                            {
                                XuanzhuanTW = CameraTargetTS.DORotate(new Vector3(0, -105, 0), 2 * _fightSudu);
                            }
                        }
                        else
                        {
                            if (RGong.IsPlayer || RGong.IsPlayerDizi)
                            {
                                XuanzhuanTW = CameraTargetTS.DORotate(new Vector3(0, 105, 0), 2 * _fightSudu);
                            }
                            else
                            {
                                XuanzhuanTW = CameraTargetTS.DORotate(new Vector3(0, -105, 0), 2 * _fightSudu);
                            }
                        }
                    }
                    // The attack starts once the camera has arrived, for juezhao and non-juezhao
                    // views alike.
                    Attack();
                }
            });

        }

        /// <summary>
        /// Starts the attack animation on the attacker's OnFightRen. The hit itself is resolved
        /// when JieshouPutongCB or JieshouSpellCB is called.
        /// </summary>
        private void Attack()
        {
            _isOutTime = false;
            if (!_isWuqiJuezhao && !_isKongshouJuezhao)//发动普通攻击
            {
                _ROBGong.GetComponent<OnFightRen>().Dongzuo(EnumDongzuo.Putong);
            }
            else//发动绝招
            {
                _ROBGong.GetComponent<OnFightRen>().Dongzuo(EnumDongzuo.Spell);
            }
        }
        #region 开始打击 绝招
        /// <summary>
        /// Resolves a juezhao. Support moves (heal HP, restore mana, buff) apply one
        /// JisuanGF(RGong) result to their targets and finish at once. Whole-side attacks roll each
        /// target separately. Single-target attacks show the effect and resolve the hit 0.25 s
        /// later in IESpellFang.
        /// </summary>
        public void JieshouSpellCB()
        {
            // Nearly stops the camera orbit so the view holds while the effect plays.
            XuanzhuanTW.timeScale = 0.03f;
            bool mIsSpellFang = false;

            // Support moves and debuffs have their own sounds, and damaging moves use the sound
            // for the main skill's type.
            if (_GongJuezhao.Type == EnumJuezhaoType.HuifuHP || _GongJuezhao.Type == EnumJuezhaoType.HuifuMana)
            {
                AudioController.Play("Huifu");
            }
            else if (_GongJuezhao.Type == EnumJuezhaoType.BUFF)
            {
                AudioController.Play("BUFF");
            }
            else if (_GongJuezhao.Type == EnumJuezhaoType.DEBUFF)
            {
                AudioController.Play("DEBUFF");
            }
            else
            {
                switch (_MainSkillS.Type)
                {
                    case EnumSkillType.Andu:
                        AudioController.Play("Andu");
                        break;
                    case EnumSkillType.Bingqi:
                        AudioController.Play("Bingqi");
                        break;
                    case EnumSkillType.Jian:
                        AudioController.Play("Jian");
                        break;
                    case EnumSkillType.Quanzhang:
                        AudioController.Play("Quanzhang");
                        break;
                    case EnumSkillType.Zhitui:
                        AudioController.Play("Zhitui");
                        break;
                    default:
                        break;
                }
            }
            if (_GongJuezhao.Type == EnumJuezhaoType.HuifuHP || _GongJuezhao.Type == EnumJuezhaoType.HuifuMana || _GongJuezhao.Type == EnumJuezhaoType.BUFF)
            {
                // _GFD must be set before the log line, because GetChatJuezhao reads its DuociNum.
                _GFD = JisuanGF(RGong);
                // Support lines are logged in cyan.
                AddFightChatOne(GetChatJuezhao(_GongJuezhao.ChatMS), EnumTYColor.Cyan);
                if (_isQuanti)
                {
                    if (RGong.IsPlayer || RGong.IsPlayerDizi)
                    {
                        switch (_GongJuezhao.Type)
                        {
                            case EnumJuezhaoType.HuifuHP:
                                // Whole-side support on the player side: one effect plays at
                                // QuantiP, and every target model gets the same amount or buff.
                                ShowGFTX(QuantiP.position, EnumFTXType.HuifuHP, true);
                                foreach (var item in _ROBFangList)
                                {
                                    item.GetComponent<OnFightRen>().AddHP(_GFD.Value);
                                }
                                break;
                            case EnumJuezhaoType.HuifuMana:
                                ShowGFTX(QuantiP.position, EnumFTXType.HuifuMana, true);
                                foreach (var item in _ROBFangList)
                                {
                                    item.GetComponent<OnFightRen>().AddMana(_GFD.Value);
                                }
                                break;
                            case EnumJuezhaoType.BUFF:
                                ShowGFTX(QuantiP.position, EnumFTXType.BUFF, true);
                                foreach (var item in _ROBFangList)
                                {
                                    item.GetComponent<OnFightRen>().MeAddBuff(_GFD.Buff);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        switch (_GongJuezhao.Type)
                        {
                            case EnumJuezhaoType.HuifuHP:
                                // Whole-side support on the enemy side: the same as above, at
                                // QuantiD.
                                ShowGFTX(QuantiD.position, EnumFTXType.HuifuHP, true);
                                foreach (var item in _ROBFangList)
                                {
                                    item.GetComponent<OnFightRen>().AddHP(_GFD.Value);
                                }
                                break;
                            case EnumJuezhaoType.HuifuMana:
                                ShowGFTX(QuantiD.position, EnumFTXType.HuifuMana, true);
                                foreach (var item in _ROBFangList)
                                {
                                    item.GetComponent<OnFightRen>().AddMana(_GFD.Value);
                                }
                                break;
                            case EnumJuezhaoType.BUFF:
                                ShowGFTX(QuantiD.position, EnumFTXType.BUFF, true);
                                foreach (var item in _ROBFangList)
                                {
                                    item.GetComponent<OnFightRen>().MeAddBuff(_GFD.Buff);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    // Single-target support: the effect plays on the caster, and the amount or
                    // buff goes to the chosen ally.
                    switch (_GongJuezhao.Type)
                    {
                        case EnumJuezhaoType.HuifuHP:
                            ShowGFTX(_ROBGong.transform.position, EnumFTXType.HuifuHP);
                            _ROBFang.GetComponent<OnFightRen>().AddHP(_GFD.Value);
                            break;
                        case EnumJuezhaoType.HuifuMana:
                            ShowGFTX(_ROBGong.transform.position, EnumFTXType.HuifuMana);
                            _ROBFang.GetComponent<OnFightRen>().AddMana(_GFD.Value);
                            break;
                        case EnumJuezhaoType.BUFF:
                            ShowGFTX(_ROBGong.transform.position, EnumFTXType.BUFF);
                            _ROBFang.GetComponent<OnFightRen>().MeAddBuff(_GFD.Buff);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                if (_isQuanti)
                {
                    // Whole-side attacks are logged in orange. Debuffs show the debuff effect and
                    // other moves show the skill-type effect, at the opposing side's point.
                    AddFightChatOne(GetChatJuezhao(_GongJuezhao.ChatMS), EnumTYColor.Orange);
                    if (_GongJuezhao.Type == EnumJuezhaoType.DEBUFF)
                    {
                        if (RGong.IsPlayer || RGong.IsPlayerDizi)
                        {
                            ShowGFTX(QuantiD.position, EnumFTXType.DEBUFF, true);
                        }
                        else
                        {
                            ShowGFTX(QuantiP.position, EnumFTXType.DEBUFF, true);
                        }
                    }
                    else
                    {
                        switch (_MainSkillS.Type)
                        {
                            case EnumSkillType.Andu:
                                if (RGong.IsPlayer || RGong.IsPlayerDizi)
                                {
                                    ShowGFTX(QuantiD.position, EnumFTXType.Andu, true);
                                }
                                else
                                {
                                    ShowGFTX(QuantiP.position, EnumFTXType.Andu, true);
                                }
                                break;
                            case EnumSkillType.Bingqi:
                                if (RGong.IsPlayer || RGong.IsPlayerDizi)
                                {
                                    ShowGFTX(QuantiD.position, EnumFTXType.Bingqi, true);
                                }
                                else
                                {
                                    ShowGFTX(QuantiP.position, EnumFTXType.Bingqi, true);
                                }
                                break;
                            case EnumSkillType.Jian:
                                if (RGong.IsPlayer || RGong.IsPlayerDizi)
                                {
                                    ShowGFTX(QuantiD.position, EnumFTXType.Jian, true);
                                }
                                else
                                {
                                    ShowGFTX(QuantiP.position, EnumFTXType.Jian, true);
                                }
                                break;
                            case EnumSkillType.Quanzhang:
                                if (RGong.IsPlayer || RGong.IsPlayerDizi)
                                {
                                    ShowGFTX(QuantiD.position, EnumFTXType.Quanzhang, true);
                                }
                                else
                                {
                                    ShowGFTX(QuantiP.position, EnumFTXType.Quanzhang, true);
                                }
                                break;
                            case EnumSkillType.Zhitui:
                                if (RGong.IsPlayer || RGong.IsPlayerDizi)
                                {
                                    ShowGFTX(QuantiD.position, EnumFTXType.Zhitui, true);
                                }
                                else
                                {
                                    ShowGFTX(QuantiP.position, EnumFTXType.Zhitui, true);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    // Each target gets its own roll. RFang is set to that target first, because
                    // JisuanGF reads RFang for teji, talent and level checks. A DEBUFF hit adds
                    // the debuff without damage, and any other hit subtracts _GFD.Value.
                    for (int i = 0; i < _ROBFangList.Count; i++)
                    {
                        RFang = _ROBFangList[i].GetComponent<OnFightRen>().MeRenD;
                        _GFD = JisuanGF(RGong, RFang);
                        if (_GFD.IsMingzhong)
                        {
                            if (_GongJuezhao.Type == EnumJuezhaoType.DEBUFF)
                            {
                                _ROBFangList[i].GetComponent<OnFightRen>().MeAddBuff(_GFD.DeBuff);
                            }
                            else
                            {
                                _ROBFangList[i].GetComponent<OnFightRen>().AddHP(-_GFD.Value);
                                if (_GFD.IsFangHuti)
                                {
                                    ShowFFTX(_ROBFangList[i].transform.position, EnumFTXType.Huti);
                                }
                                else if (_GFD.IsZhaojia)
                                {
                                    ShowFFTX(_ROBFangList[i].transform.position, EnumFTXType.Zhaojia);
                                }
                            }
                        }
                        else
                        {
                            // A missed target shows only the dodge effect.
                            ShowFFTX(_ROBFangList[i].transform.position, EnumFTXType.Shanbi);
                        }
                    }

                }
                else
                {
                    // Single-target attack: the skill-type effect plays on the target.
                    switch (_MainSkillS.Type)
                    {
                        case EnumSkillType.Andu:
                            if (RGong.IsPlayer || RGong.IsPlayerDizi)
                            {
                                ShowGFTX(_ROBFang.transform.position, EnumFTXType.Andu);
                            }
                            else
                            {
                                ShowGFTX(_ROBFang.transform.position, EnumFTXType.Andu);
                            }
                            break;
                        case EnumSkillType.Bingqi:
                            if (RGong.IsPlayer || RGong.IsPlayerDizi)
                            {
                                ShowGFTX(_ROBFang.transform.position, EnumFTXType.Bingqi);
                            }
                            else
                            {
                                ShowGFTX(_ROBFang.transform.position, EnumFTXType.Bingqi);
                            }
                            break;
                        case EnumSkillType.Jian:
                            if (RGong.IsPlayer || RGong.IsPlayerDizi)
                            {
                                ShowGFTX(_ROBFang.transform.position, EnumFTXType.Jian);
                            }
                            else
                            {
                                ShowGFTX(_ROBFang.transform.position, EnumFTXType.Jian);
                            }
                            break;
                        case EnumSkillType.Quanzhang:
                            if (RGong.IsPlayer || RGong.IsPlayerDizi)
                            {
                                ShowGFTX(_ROBFang.transform.position, EnumFTXType.Quanzhang);
                            }
                            else
                            {
                                ShowGFTX(_ROBFang.transform.position, EnumFTXType.Quanzhang);
                            }
                            break;
                        case EnumSkillType.Zhitui:
                            if (RGong.IsPlayer || RGong.IsPlayerDizi)
                            {
                                ShowGFTX(_ROBFang.transform.position, EnumFTXType.Zhitui);
                            }
                            else
                            {
                                ShowGFTX(_ROBFang.transform.position, EnumFTXType.Zhitui);
                            }
                            break;
                        default:
                            break;
                    }
                    // Marks that IESpellFang will start the death check.
                    mIsSpellFang = true;
                    StartCoroutine(IESpellFang());
                }
            }

            // The death check starts here only when IESpellFang will not start it, so it runs once
            // per turn.
            if (!mIsSpellFang)
            {
                StartCoroutine(IEPanduanDeath());
            }
        }
        /// <summary>
        /// After 0.25 s, rolls the single-target juezhao and logs it in purple. It then applies the
        /// damage or debuff and logs the defender's reaction.
        /// </summary>
        IEnumerator IESpellFang()
        {

            yield return new WaitForSeconds(0.25f);

            // The defender is read from _ROBFang's MeRenD, which matches the RFang chosen in
            // FightQian.
            _GFD = JisuanGF(RGong, _ROBFang.GetComponent<OnFightRen>().MeRenD);
            AddFightChatOne(GetChatJuezhao(_GongJuezhao.ChatMS), EnumTYColor.Purple);
            if (_GFD.IsMingzhong)
            {
                if (_GongJuezhao.Type == EnumJuezhaoType.DEBUFF)
                {
                    _ROBFang.GetComponent<OnFightRen>().MeAddBuff(_GFD.DeBuff);
                }
                else
                {
                    // A Duoci move repeats the hit: Value 300 with DuociNum 3 removes 900 HP in
                    // one AddHP call.
                    if (_GFD.DuociNum > 0)
                    {
                        _ROBFang.GetComponent<OnFightRen>().AddHP(-(_GFD.Value * _GFD.DuociNum));
                    }
                    else
                    {
                        _ROBFang.GetComponent<OnFightRen>().AddHP(-_GFD.Value);
                    }
                    if (_GFD.IsFangHuti)
                    {
                        AudioController.Play("Huti", 0.5f);
                        ShowFFTX(_ROBFang.transform.position, EnumFTXType.Huti);
                    }
                    else if (_GFD.IsZhaojia)
                    {
                        AudioController.Play("Zhaojia", 0.5f);
                        ShowFFTX(_ROBFang.transform.position, EnumFTXType.Zhaojia);
                    }
                }
            }
            else
            {
                AudioController.Play("Shanbi", 0.5f);
                ShowFFTX(_ROBFang.transform.position, EnumFTXType.Shanbi);
            }

            // Colour of the defender's log line: yellow for inner-skill protection (Huti), cyan
            // for a parry, red for a clean hit and green for a dodge.
            if (_GFD.IsMingzhong)
            {
                if (_GFD.IsFangHuti)
                {
                    AddFightChatOne(GetChatFang(), EnumTYColor.Yellow);
                }
                else if (_GFD.IsZhaojia)
                {
                    AddFightChatOne(GetChatFang(), EnumTYColor.Cyan);
                }
                else
                {
                    AddFightChatOne(GetChatFang(), EnumTYColor.Red);
                }
            }
            else
            {
                AddFightChatOne(GetChatFang(), EnumTYColor.Green);
            }
            StartCoroutine(IEPanduanDeath());
        }
        #endregion
        #region 开始打击 普通

        /// <summary>
        /// Resolves a normal attack. It plays the skill-type sound (or the bare-hand sound), logs
        /// the attack line, rolls the hit and shows the effect on the target. The damage and the
        /// defender's line follow 0.25 s later in IEPutongFang.
        /// </summary>
        public void JieshouPutongCB()
        {

            if (_MainSkillS != null && _MainSkillS.ZKey != string.Empty)
            {
                switch (_MainSkillS.Type)
                {
                    case EnumSkillType.Andu:
                        AudioController.Play("Andu");
                        break;
                    case EnumSkillType.Bingqi:
                        AudioController.Play("Bingqi");
                        break;
                    case EnumSkillType.Jian:
                        AudioController.Play("Jian");
                        break;
                    case EnumSkillType.Quanzhang:
                        AudioController.Play("Quanzhang");
                        break;
                    case EnumSkillType.Zhitui:
                        AudioController.Play("Zhitui");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                AudioController.Play("Kongshou");
            }
            // GetChatPutong reads only names and flags, so it may run before JisuanGF.
            // GetChatFang, called later, needs the result.
            AddFightChatOne(GetChatPutong());
            _GFD = JisuanGF(RGong, _ROBFang.GetComponent<OnFightRen>().MeRenD);
            if (_MainSkillS != null && _MainSkillS.ZKey != string.Empty)
            {
                switch (_MainSkillS.Type)
                {
                    case EnumSkillType.Andu:
                        if (RGong.IsPlayer || RGong.IsPlayerDizi)
                        {
                            ShowGFTX(_ROBFang.transform.position, EnumFTXType.Andu);
                        }
                        else
                        {
                            ShowGFTX(_ROBFang.transform.position, EnumFTXType.Andu);
                        }
                        break;
                    case EnumSkillType.Bingqi:
                        if (RGong.IsPlayer || RGong.IsPlayerDizi)
                        {
                            ShowGFTX(_ROBFang.transform.position, EnumFTXType.Bingqi);
                        }
                        else
                        {
                            ShowGFTX(_ROBFang.transform.position, EnumFTXType.Bingqi);
                        }
                        break;
                    case EnumSkillType.Jian:
                        if (RGong.IsPlayer || RGong.IsPlayerDizi)
                        {
                            ShowGFTX(_ROBFang.transform.position, EnumFTXType.Jian);
                        }
                        else
                        {
                            ShowGFTX(_ROBFang.transform.position, EnumFTXType.Jian);
                        }
                        break;
                    case EnumSkillType.Quanzhang:
                        if (RGong.IsPlayer || RGong.IsPlayerDizi)
                        {
                            ShowGFTX(_ROBFang.transform.position, EnumFTXType.Quanzhang);
                        }
                        else
                        {
                            ShowGFTX(_ROBFang.transform.position, EnumFTXType.Quanzhang);
                        }
                        break;
                    case EnumSkillType.Zhitui:
                        if (RGong.IsPlayer || RGong.IsPlayerDizi)
                        {
                            ShowGFTX(_ROBFang.transform.position, EnumFTXType.Zhitui);
                        }
                        else
                        {
                            ShowGFTX(_ROBFang.transform.position, EnumFTXType.Zhitui);
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Bare hands reuse the Quanzhang effect.
                if (RGong.IsPlayer || RGong.IsPlayerDizi)
                {
                    ShowGFTX(_ROBFang.transform.position, EnumFTXType.Quanzhang);
                }
                else
                {
                    ShowGFTX(_ROBFang.transform.position, EnumFTXType.Quanzhang);
                }
            }
            StartCoroutine(IEPutongFang());
        }
        /// <summary>
        /// Applies the normal hit after the effect delay. A DEBUFF result adds the debuff, other
        /// hits subtract Value and show protection effects, and misses show the dodge. Sounds play
        /// at volume 0.7. The log line and the death check follow.
        /// </summary>
        IEnumerator IEPutongFang()
        {
            yield return new WaitForSeconds(0.25f);
            // _GFD was rolled in JieshouPutongCB against the same _ROBFang.
            if (_GFD.IsMingzhong)
            {
                if (_GongJuezhao.Type == EnumJuezhaoType.DEBUFF)
                {
                    _ROBFang.GetComponent<OnFightRen>().MeAddBuff(_GFD.DeBuff);
                }
                else
                {
                    _ROBFang.GetComponent<OnFightRen>().AddHP(-_GFD.Value);
                    if (_GFD.IsFangHuti)
                    {
                        AudioController.Play("Huti", 0.7f);
                        ShowFFTX(_ROBFang.transform.position, EnumFTXType.Huti);
                    }
                    else if (_GFD.IsZhaojia)
                    {
                        AudioController.Play("Zhaojia", 0.7f);
                        ShowFFTX(_ROBFang.transform.position, EnumFTXType.Zhaojia);
                    }
                }
            }
            else
            {
                AudioController.Play("Shanbi", 0.7f);
                ShowFFTX(_ROBFang.transform.position, EnumFTXType.Shanbi);
            }
            if (_GFD.IsMingzhong)
            {
                if (_GFD.IsFangHuti)
                {
                    AddFightChatOne(GetChatFang(), EnumTYColor.Yellow);
                }
                else if (_GFD.IsZhaojia)
                {
                    AddFightChatOne(GetChatFang(), EnumTYColor.Cyan);
                }
                else
                {
                    AddFightChatOne(GetChatFang(), EnumTYColor.Red);
                }
            }
            else
            {
                AddFightChatOne(GetChatFang(), EnumTYColor.Green);
            }
            StartCoroutine(IEPanduanDeath());
        }

        #endregion
        /// <summary>
        /// After 1.2 s, sets _isOutTime, which ends IEPanduanDeath's wait even if effects are still
        /// flagged.
        /// </summary>
        IEnumerator IESuoduanT()
        {
            yield return new WaitForSeconds(1.2f);
            _isOutTime = true;
        }
        /// <summary>
        /// Waits until neither effect flag is set, or until _isOutTime, then counts the sides in
        /// _allRenList. JieshouRenDeath has already removed this turn's dead from that list.
        /// </summary>
        IEnumerator IEPanduanDeath()
        {
            // WaitUntil checks the condition once per frame.
            yield return new WaitUntil(() => (!IsShaoxueIng && !IsFangFTXIng)||_isOutTime);
            int _pI = 0;
            int _dI = 0;
            for (int i = 0; i < _allRenList.Count; i++)
            {
                if (_allRenList[i].IsPlayer || _allRenList[i].IsPlayerDizi)
                {
                    _pI += 1;
                }
                else
                {
                    _dI += 1;
                }
            }
            // An empty player side ends the fight as a loss, and an empty enemy side ends it as a
            // win.
            if (_pI <= 0)
            {
                JieshuFight(false);
            }
            if (_dI <= 0)
            {
                JieshuFight(true);
            }
            // Both sides remain, so the models go back to their slots. The attacker's return ends
            // in CameraTo("Origin"), which leads on to NextXingdong.
            if (_pI > 0 && _dI > 0)
            {
                if (_isWuqiJuezhao || _isKongshouJuezhao)
                {
                    // After a whole-side juezhao only the caster is returned, and the method stops
                    // here.
                    if (_GongJuezhao.IsQuanti)
                    {
                        _ROBGong.transform.DOLocalMove(Vector3.zero, 0.2f * _fightSudu).OnComplete(
                        () => CameraTo("Origin"));
                        yield break;
                    }
                }
                // A destroyed Unity object compares equal to null, so a target killed this turn is
                // skipped.
                if (_ROBFang != null)
                {
                    _ROBFang.transform.DOLocalMove(Vector3.zero, 0.2f * _fightSudu);
                }

                _ROBGong.transform.DOLocalMove(Vector3.zero, 0.2f * _fightSudu).OnComplete(
                        () => CameraTo("Origin"));
            }
        }
        /// <summary>
        /// Removes a dead combatant from play. It drops the combatant from _allRenList (so the turn
        /// order and IEPanduanDeath's count no longer include it) and from _allOB, destroys its
        /// model and spawns the death effect 0.9 units above where it stood. If no model belongs to
        /// that RenD, nothing happens, so a repeated call does nothing.
        /// </summary>
        public void JieshouRenDeath(RenD CoD) //播放升天的效果
        {
            GameObject mOB = GetOBFromRenD(CoD);
            if (mOB != null)
            {
                AudioController.Play("Death");
                _allRenList.Remove(CoD);
                _allOB.Remove(mOB);
                Vector3 mV = mOB.transform.position;
                Destroy(mOB);
                GameObject mOBO = Instantiate(Resources.Load<GameObject>(LinS.FightFTX + "Death"), FTXParentTS);
                mOBO.transform.position = new Vector3(mV.x, mV.y + 0.9f, mV.z);

            }
        }
        /// <summary>
        /// Appends one log line. Lines from normal turns use 65% opacity and size 19, while juezhao
        /// lines keep the colour from GetTYColor and use size 24. When a 31st line is added, the
        /// oldest is destroyed, leaving 30.
        /// </summary>
        private void AddFightChatOne(string CoS, EnumTYColor CoColor = EnumTYColor.Banhei)
        {
            GameObject oOB = Instantiate(TempFightChatOne, DCParentTS);
            oOB.SetActive(true);
            oOB.GetComponent<Text>().text = CoS;
            oOB.GetComponent<Text>().color = ZFun.GO.GetTYColor(CoColor);
            if (!_isWuqiJuezhao && !_isKongshouJuezhao)
            {
                oOB.GetComponent<Text>().color = new Color(oOB.GetComponent<Text>().color.r, oOB.GetComponent<Text>().color.g, oOB.GetComponent<Text>().color.b, 0.65f);
            }
            if (!_isWuqiJuezhao && !_isKongshouJuezhao)
            {
                oOB.GetComponent<Text>().fontSize = 19;
            }
            else
            {
                oOB.GetComponent<Text>().fontSize = 24;
            }
            _DCList.Add(oOB);
            if (_DCList.Count > 30)
            {
                Destroy(_DCList[0]);
                _DCList.RemoveAt(0);
            }


            Canvas.ForceUpdateCanvases(); //强制刷新 文本框
            // 0 is the bottom of a vertical ScrollRect, so the newest line stays in view. The
            // canvas update above lets the content size include that line first.
            DCScrollRect.verticalNormalizedPosition = 0f;
        }
        /// <summary>
        /// Fills the juezhao's log template: every '=' becomes the attacker's name and, for
        /// single-target moves, every '+' becomes the target's name. For a Duoci result, a second
        /// line gives the number of strikes.
        /// </summary>
        private string GetChatJuezhao(string CoS)
        {
            string mS = string.Empty;

            mS = CoS.Replace("=", RGong.Name);
            if (!_isQuanti)
            {
                mS = mS.Replace("+", RFang.Name);
            }

            if (_isKongshouJuezhao || _isWuqiJuezhao)
            {
                if (_GFD.DuociNum > 0)
                {
                    mS += "\n";
                    mS += ("（" + RGong.Name + "瞬间出招" + _GFD.DuociNum + "次）");
                }
            }
            return mS;
        }
        /// <summary>
        /// Builds the normal-attack line from one of eight templates, picked by the int
        /// Random.Range(1, 9), which yields 1 through 8. Bare hands use fist templates, Jiali
        /// templates name both the inner and the outer skill, and the rest name only the outer
        /// skill.
        /// </summary>
        private string GetChatPutong()
        {
            string mS = string.Empty;
            int mI = 0;
            if (_MainSkillS == null || _MainSkillS.ZKey.Length <= 0)
            {
                mI = UnityEngine.Random.Range(1, 9);
                if (mI == 1)
                {
                    mS = RGong.Name + "马步一立，身子微曲，暗喝一声，一拳直捅" + RFang.Name;
                }
                if (mI == 2)
                {
                    mS = RGong.Name + "双拳向上分开，拳划弧线，左右同时击向" + RFang.Name;
                }
                if (mI == 3)
                {
                    mS = RGong.Name + "一声大吼，一拳凌空打出，拳风直逼" + RFang.Name;
                }
                if (mI == 4)
                {
                    mS = RGong.Name + "怒吼一声，凌空飞起，双拳居高临下，齐齐捶向" + RFang.Name;
                }
                if (mI == 5)
                {
                    mS = RGong.Name + "势若疯狂，衣袍飞舞，拳风凌厉，如雨点般向" + RFang.Name + "打去";
                }
                if (mI == 6)
                {
                    mS = RGong.Name + "一声长啸，双拳交错击出，拳风密布" + RFang.Name + "的前后左右";
                }
                if (mI == 7)
                {
                    mS = RGong.Name + "一声大喝，左拳击出，随即右拳跟上，两重力道打向" + RFang.Name;
                }
                if (mI == 8)
                {
                    mS = RGong.Name + "左掌一提，右掌一招便即劈出。双拳指向" + RFang.Name;
                }
            }
            else if (_isJiali)
            {
                // _isJiali is only set when the attacker has an inner skill, so ZBNeigong.Name is
                // available here.
                mI = UnityEngine.Random.Range(1, 9);
                if (mI == 1)
                {
                    mS = RGong.Name + "运「" + RGong.ZBNeigong.Name + "」，使出『" + _MainSkillS.Name + "』。气劲连贯，威力大幅增加，直击" + RFang.Name;
                }
                if (mI == 2)
                {
                    mS = RGong.Name + "运「" + RGong.ZBNeigong.Name + "」，内息顺经脉流动。使得『" + _MainSkillS.Name + "』顺心应手，气力大盛！";
                }
                if (mI == 3)
                {
                    mS = RGong.Name + "运「" + RGong.ZBNeigong.Name + "」。脸上红光隐现，气象庄严。使出『" + _MainSkillS.Name + "』强硬击向" + RFang.Name + "檀中穴";
                }
                if (mI == 4)
                {
                    mS = RGong.Name + "在「" + RGong.ZBNeigong.Name + "」加持下，身形如电，大踏步上前。『" + _MainSkillS.Name + "』顺势而出";
                }
                if (mI == 5)
                {
                    mS = RGong.Name + "双目圆睁，口中默诵「" + RGong.ZBNeigong.Name + "」真言。一套『" + _MainSkillS.Name + "』夹着劲风扫向" + RFang.Name;
                }
                if (mI == 6)
                {
                    mS = RGong.Name + "纵身上前，一式『" + _MainSkillS.Name + "』，一股排山倒海的力度在「" + RGong.ZBNeigong.Name + "」的运行中，直扑" + RFang.Name;
                }
                if (mI == 7)
                {
                    mS = RGong.Name + "暗运「" + RGong.ZBNeigong.Name + "」内劲。错步上前，使出『" + _MainSkillS.Name + "』，只见漫天招式有如排山倒海般向" + RFang.Name + "压去";
                }
                if (mI == 8)
                {
                    mS = RGong.Name + "催动「" + RGong.ZBNeigong.Name + "」内力，一式『" + _MainSkillS.Name + "』，挟带着如山般的巨大力量压向" + RFang.Name;
                }
            }
            else
            {
                mI = UnityEngine.Random.Range(1, 9);
                if (mI == 1)
                {
                    mS = RGong.Name + "使出『" + _MainSkillS.Name + "』。屈膝俯身，连点下盘。未等招数用老，猛的一提，向" + RFang.Name + "的胸腹间戳去";
                }
                if (mI == 2)
                {
                    mS = RGong.Name + "身行一转，犹如一条灵蛇窜越而出，使出『" + _MainSkillS.Name + "』径直扑向" + RFang.Name;
                }
                if (mI == 3)
                {
                    mS = RGong.Name + "使出『" + _MainSkillS.Name + "』。向后猛然一撤身，打了个转，双手忽左忽右的连续击向" + RFang.Name;
                }
                if (mI == 4)
                {
                    mS = RGong.Name + "使出『" + _MainSkillS.Name + "』。长啸一声，继而凌空踏起，犹如水银线般划向" + RFang.Name + "的各大要穴";
                }
                if (mI == 5)
                {
                    mS = RGong.Name + "回身拧腰，右手虚抱成圆，一式『" + _MainSkillS.Name + "』，中宫直进，刺向" + RFang.Name;
                }
                if (mI == 6)
                {
                    mS = RGong.Name + "一跃而起，一式『" + _MainSkillS.Name + "』，幻成万道金光罩向" + RFang.Name + "的全身";
                }
                if (mI == 7)
                {
                    mS = RGong.Name + "使出『" + _MainSkillS.Name + "』，右膝微弯，平身斜行，诡异的击向" + RFang.Name;
                }
                if (mI == 8)
                {
                    mS = RGong.Name + "右腿半屈般蹲，一招『" + _MainSkillS.Name + "』，无声无色的慢慢的直击" + RFang.Name;
                }
            }
            return mS;
        }
        /// <summary>
        /// Builds the defender's reaction line from _GFD and RFang. There are five templates each
        /// for Huti (naming the defender's inner skill) and for a parry, eight for a clean hit and
        /// five for a dodge. Random.Range(1, 6) yields 1 to 5.
        /// </summary>
        private string GetChatFang()
        {
            string mS = string.Empty;
            int mI = 0;
            if (_GFD.IsMingzhong)
            {
                if (_GFD.IsFangHuti)
                {
                    mI = UnityEngine.Random.Range(1, 6);
                    if (mI == 1)
                    {
                        // JisuanGF only rolls IsFangHuti when RFang has an inner skill, so
                        // ZBNeigong is set here.
                        mS = RFang.Name + "当下催了「" + RFang.ZBNeigong.Name + "」数道内劲，登时将攻势化去了不少";
                    }
                    if (mI == 2)
                    {
                        mS = RFang.Name + "见来势凶猛异常，心下大惊，立即运起「" + RFang.ZBNeigong.Name + "」御敌，化解了部分攻势!";
                    }
                    if (mI == 3)
                    {
                        mS = RFang.Name + "微微一笑，「" + RFang.ZBNeigong.Name + "」随心而发，已然化解了绝大半的攻击！";
                    }
                    if (mI == 4)
                    {
                        mS = RFang.Name + "忙运「" + RFang.ZBNeigong.Name + "」，招式似乎被气墙所阻挡，伤害大幅度减少";
                    }
                    if (mI == 5)
                    {
                        mS = RFang.Name + "体内「" + RFang.ZBNeigong.Name + "」内息奔走，越转越快，竟将攻势化去大半";
                    }
                }
                else if (_GFD.IsZhaojia)
                {
                    mI = UnityEngine.Random.Range(1, 6);
                    if (mI == 1)
                    {
                        mS = RFang.Name + "动也不动，待他进到身前，双手横架，竟然抵御了部分伤害";
                    }
                    if (mI == 2)
                    {
                        mS = RFang.Name + "依着八卦方位，左右反转，反而招架了招式的去势。";
                    }
                    if (mI == 3)
                    {
                        mS = RFang.Name + "待对方攻击将近，左足突然踢出，一借力顺势招架了部分攻势";
                    }
                    if (mI == 4)
                    {
                        mS = RFang.Name + "向左踏出两步，右手挥出，一股劲风扑出，方位时刻拿捏得恰到好处！";
                    }
                    if (mI == 5)
                    {
                        mS = RFang.Name + "借着平日的招架之功，竟然抵御了些许伤害";
                    }
                }
                else
                {
                    mI = UnityEngine.Random.Range(1, 9);
                    if (mI == 1)
                    {
                        mS = "结果「嗤」地一声，在" + RFang.Name + "身上划出一道伤口！";
                    }
                    if (mI == 2)
                    {
                        mS = "结果「噗」地一声刺进" + RFang.Name + "身体，不由自主地退了几步！";
                    }
                    if (mI == 3)
                    {
                        mS = "结果「啪」地一声，打中" + RFang.Name + "，击打处登时肿了一块老高！";
                    }
                    if (mI == 4)
                    {
                        mS = "结果一击命中，" + RFang.Name + "闷哼了一声显然吃了不小的亏";
                    }
                    if (mI == 5)
                    {
                        mS = "结果" + RFang.Name + "闷哼了一声，脸上一阵青一阵白，显然受了点内伤！";
                    }
                    if (mI == 6)
                    {
                        mS = "结果一击命中，把" + RFang.Name + "打得痛得弯下腰去！";
                    }
                    if (mI == 7)
                    {
                        mS = "结果" + RFang.Name + "疼得大叫一声，身上被划了几道深深的血沟！！";
                    }
                    if (mI == 8)
                    {
                        mS = "结果重重地击中，" + RFang.Name + "「哇」地一声吐出一口鲜血！";
                    }
                }
            }
            else
            {
                mI = UnityEngine.Random.Range(1, 6);
                if (mI == 1)
                {
                    mS = RFang.Name + "足下一个踉跄，乘势向左斜出半步，闪了开来";
                }
                if (mI == 2)
                {
                    mS = RFang.Name + "歪歪斜斜退了几步，似乎不成章法，却在间不容缓的空隙中躲过了全部的攻势";
                }
                if (mI == 3)
                {
                    mS = RFang.Name + "一式「以遨以嬉」，瞻之在前，忽焉在后，招式的落点和身子间总有厘毫之差。";
                }
                if (mI == 4)
                {
                    mS = RFang.Name + "大喝一声，左足向右踏出，不料踏实之时，身子已在西北角上";
                }
                if (mI == 5)
                {
                    mS = RFang.Name + "侧身斜进，抢步“既济”，立闪“未济”，闪得几闪，攻势已荡然无存";
                }
            }
            return mS;
        }
        /// <summary>
        /// Records the winner in LinS.FightInfo and hands control back to SceneManagerFun.
        /// </summary>
        private void JieshuFight(bool CoIsPlayerWin)
        {
            if (CoIsPlayerWin)
            {
                LinS.FightInfo.IsPlayerWin = true;
            }
            else
            {
                LinS.FightInfo.IsPlayerWin = false;
            }
            SMF.FightHui();
        }
        #region F工具
        /// <summary>
        /// Searches _allOB in order for the model whose OnFightRen.MeRenD is this RenD. It returns
        /// null when none matches, as after JieshouRenDeath.
        /// </summary>
        private GameObject GetOBFromRenD(RenD CoD)
        {
            for (int i = 0; i < _allOB.Count; i++)
            {
                if (CoD == _allOB[i].GetComponent<OnFightRen>().MeRenD)
                {
                    return _allOB[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Rolls one attack by RGong on RFang: first the hit, then a critical or a parry,
        /// inner-skill protection and the damage, all stored in the returned GongFangD. A miss
        /// returns a result with only its defaults set. CoGD and CoFD supply level and the base
        /// stat ratios, and CoFD also finds the defender's model for buff checks.
        /// </summary>
        GongFangD JisuanGF(RenD CoGD, RenD CoFD)
        {
            GongFangD mD = new GongFangD();
            GameObject mOB = GetOBFromRenD(CoFD);
            float mFGong = 0;
            float mFFang = 0;
            float mFJilv = 0;
            //首先判断命中数
            float mFDengji = (CoGD.Level - CoFD.Level) / 2f;
            // Half the level gap, clamped to ±10. Levels 30 against 20 give 5, which adds 0.2 to
            // the hit chance below.
            if (mFDengji > 10)
            {
                mFDengji = 10;
            }
            if (mFDengji < -10)
            {
                mFDengji = -10;
            }
            mFJilv = 0f;
            mFGong = (CoGD.Mingzhong);
            mFFang = (CoFD.Shanbi);
            // Stats below 1 count as 1, which keeps the divisor at 1 or more.
            if (mFGong < 1)
            {
                mFGong = 1;
            }
            if (mFFang < 1)
            {
                mFFang = 1;
            }
            // The base hit chance is Mingzhong/Shanbi − 0.7, clamped to 0.4–1. For example,
            // 150/100 − 0.7 = 0.8, plus 0.04 × 5 = 1.0.
            mFJilv = (mFGong / mFFang) - 0.7f;
            mFJilv += 0.04f * mFDengji;
            if (mFJilv < 0.4f)
            {
                mFJilv = 0.4f;
            }
            if (mFJilv > 1)
            {
                mFJilv = 1f;
            }
            // The main skill's WGMingzhong is added as a percentage, halved when the skill is
            // unmatched: 20 adds 0.2 or 0.1. These bonuses can push the chance past 1.
            if (_MainSkillS != null && _MainSkillS.ZKey != string.Empty)
            {
                if (_IsWeaponDuiSkill)
                {
                    mFJilv += _MainSkillS.WGMingzhong / 100f;
                }
                else
                {
                    mFJilv += (_MainSkillS.WGMingzhong) / 200f;
                }
            }
            // These bonuses read RGong and RFang, not the CoGD and CoFD parameters. They agree
            // because every caller passes RGong as the attacker and RFang as the defender.
            if (RGong.Tianfu.Type1 == EnumFujiaSX.Mingzhong)
            {
                mFJilv += RGong.Tianfu.Value1;
            }
            if (RGong.Tianfu.Type2 == EnumFujiaSX.Mingzhong)
            {
                mFJilv += RGong.Tianfu.Value2;
            }
            if (RFang.Tianfu.Type1 == EnumFujiaSX.Shanbi)
            {
                mFJilv -= RFang.Tianfu.Value1;
            }
            // A guaranteed-hit buff on the attacker forces 1; the defender's guaranteed-dodge buff
            // is checked after the 0.72 floor and the bonuses below and wins by forcing 0.
            if (ZFun.GO.IsBuffListHave(_ROBGong.GetComponent<OnFightRen>().MeBuffList, EnumBuff.BiZhong))
            {
                mFJilv = 1;
            }

            // Player-side attackers gain 0.2 percentage points per Henglian building level, so
            // level 10 adds 0.02.
            if (RGong.IsPlayer || RGong.IsPlayerDizi)
            {
                int mIJZ = LinS.JianzhuLevelDic[EnumJianzhu.Henglian];
                mFJilv += mIJZ * 0.2f / 100f;
            }
            // A TXiaoao defender lowers the chance by 0.2 before the 0.72 floor applies.
            if (RFang.ZBTeji != null && RFang.ZBTeji.ZKey == "TXiaoao")
            {
                mFJilv -= 0.2f;
            }

            // This floor runs after the guaranteed-hit buff, so without a forced-dodge buff the
            // final hit chance is never below 72%.
            if (mFJilv < 0.72f)
            {
                mFJilv = 0.72f;
            }
            // Outside Jianghul, Lueduo, LunjianTZ and Tiguan fights, player-side attackers get
            // +0.15 below MenpaiLevel 5 and +0.1 below 10.
            if(LinS.FightInfo.FightType != EnumFightType.Jianghul
                &&LinS.FightInfo.FightType != EnumFightType.Lueduo
                &&LinS.FightInfo.FightType != EnumFightType.LunjianTZ
                &&LinS.FightInfo.FightType != EnumFightType.Tiguan)
            {
                if (RGong.IsPlayer||RGong.IsPlayerDizi)
                {
                    if(LinS.MenpaiLevel < 5)
                    {
                        mFJilv += 0.15f;
                    }
                    else if (LinS.MenpaiLevel < 10)
                    {
                        mFJilv += 0.1f;
                    }
                }
            }
            if (ZFun.GO.IsBuffListHave(mOB.GetComponent<OnFightRen>().MeBuffList, EnumBuff.BiShan))
            {
                mFJilv = 0;
            }

            // Rolls on 0–1000, so a chance of 1 or more always hits.
            if (UnityEngine.Random.Range(0f, 1000f) < (mFJilv * 1000))
            {
                mD.IsMingzhong = true;
            }
            // A missed juezhao gets a second roll that hits 70% of the time, even against BiShan.
            if (!mD.IsMingzhong)
            {
                if (_isWuqiJuezhao || _isKongshouJuezhao)
                {
                    if (UnityEngine.Random.Range(0f, 100f) < 70)
                    {
                        mD.IsMingzhong = true;
                    }
                }
            }
            // TWanjian makes sword-type skills always hit. It is checked after every other hit
            // rule.
            if (RGong.ZBTeji != null && RGong.ZBTeji.ZKey == "TWanjian")
            {
                if (_MainSkillS != null && _MainSkillS.ZKey.Length > 0)
                {
                    if (_MainSkillS.Type == EnumSkillType.Jian)
                    {
                        mD.IsMingzhong = true;
                    }
                }
            }
                //命中后 判断暴击 招架
                if (mD.IsMingzhong)
            {
                // Critical chance is Baoji/Yubao − 1, clamped to 0–0.6, so 150/100 gives 0.5.
                mFGong = (CoGD.Baoji);
                mFFang = (CoFD.Yubao);
                if (mFGong < 1)
                {
                    mFGong = 1;
                }
                if (mFFang < 1)
                {
                    mFFang = 1;
                }
                mFJilv = (mFGong / mFFang) - 1;
                if(mFJilv < 0)
                {
                    mFJilv = 0f;
                }
                if (mFJilv > 0.6f)
                {
                    mFJilv = 0.6f;
                }
                if (RGong.Tianfu.Type1 == EnumFujiaSX.Baoji)
                {
                    mFJilv += RGong.Tianfu.Value1;
                }
                if (RFang.Tianfu.Type1 == EnumFujiaSX.Yubao)
                {
                    mFJilv -= RFang.Tianfu.Value1;
                }
                // BiBao forces 1 and Mishi then forces 0, so Mishi wins. The teji adjustments
                // after them still apply, so Mishi with TXuanhan leaves 0.15.
                if (ZFun.GO.IsBuffListHave(_ROBGong.GetComponent<OnFightRen>().MeBuffList, EnumBuff.BiBao))
                {
                    mFJilv = 1;
                }
                if (ZFun.GO.IsBuffListHave(_ROBGong.GetComponent<OnFightRen>().MeBuffList, EnumBuff.Mishi))
                {
                    mFJilv = 0f;
                }
                if (RGong.ZBTeji != null && RGong.ZBTeji.ZKey == "TXuanhan")
                {
                    mFJilv += 0.15f;
                }
                if (RFang.ZBTeji != null && RFang.ZBTeji.ZKey == "TShengguang")
                {
                    mFJilv -= 0.2f;
                }
                if (RFang.ZBTeji != null && RFang.ZBTeji.ZKey == "TQingcheng")
                {
                    mFJilv -= 0.3f;
                }
                if (UnityEngine.Random.Range(0f, 1000f) < (mFJilv * 1000))
                {
                    mD.IsBaoji = true;
                }

                // A parry is rolled only when there was no critical hit. Its chance is
                // Mingzhong/Zhaojia − 1, clamped to 0–0.6. BiZhaojia forces 1, Wuli then forces 0,
                // and TTiandi adds 0.4 after both.
                if (!mD.IsBaoji)
                {
                    mFGong = (CoGD.Mingzhong);
                    mFFang = (CoFD.Zhaojia);
                    if (mFGong < 1)
                    {
                        mFGong = 1;
                    }
                    if (mFFang < 1)
                    {
                        mFFang = 1;
                    }
                    mFJilv = (mFGong / mFFang) - 1;
                    if (mFJilv < 0)
                    {
                        mFJilv = 0f;
                    }
                    if (mFJilv > 0.6f)
                    {
                        mFJilv = 0.6f;
                    }
                    if (RFang.Tianfu.Type1 == EnumFujiaSX.Zhaojia)
                    {
                        mFJilv += RFang.Tianfu.Value1;
                    }
                    if (ZFun.GO.IsBuffListHave(mOB.GetComponent<OnFightRen>().MeBuffList, EnumBuff.BiZhaojia))
                    {
                        mFJilv = 1;
                    }
                    if (ZFun.GO.IsBuffListHave(mOB.GetComponent<OnFightRen>().MeBuffList, EnumBuff.Wuli))
                    {
                        mFJilv = 0f;
                    }
                    if (RFang.ZBTeji != null && RFang.ZBTeji.ZKey == "TTiandi")
                    {
                        mFJilv += 0.4f;
                    }
                    if (UnityEngine.Random.Range(0f, 1000f) < (mFJilv * 1000))
                    {
                        mD.IsZhaojia = true;
                    }
                }

                // Power is the main skill's Weili, at 70% when the skill is unmatched, or a flat
                // 160 for bare hands. Talents then add to it or multiply it.
                float mFWeili = 0f;
                if (_MainSkillS != null && _MainSkillS.ZKey.Length > 0)
                {
                    if (_IsWeaponDuiSkill)
                    {
                        mFWeili = (_MainSkillS.Weili);
                    }
                    else
                    {
                        mFWeili = (_MainSkillS.Weili * 0.7f);
                    }
                    // Writes the attacker, skill name, raw Weili and skill key to the Unity
                    // console. The next two logs trace the power before and after bonuses.
                    Debug.Log(RGong.Name + " " + _MainSkillS.Name + (_MainSkillS.Weili) + _MainSkillS.ZKey);
                }
                else
                {
                    mFWeili = (160);
                }
                Debug.Log(RGong.Name + " " + mFWeili);
                if (RGong.Tianfu.Type1 == EnumFujiaSX.Weili)
                {
                    mFWeili += RGong.Tianfu.Value1;
                }

                // Type-specific talents multiply power by Value1 itself, not by 1 + Value1.
                if (RGong.Tianfu.Type1 == EnumFujiaSX.WeiliAndu
                    && _MainSkillS.Type == EnumSkillType.Andu)
                {
                    mFWeili *= RGong.Tianfu.Value1;
                }
                if (RGong.Tianfu.Type1 == EnumFujiaSX.WeiliBingqi
                    && _MainSkillS.Type == EnumSkillType.Bingqi)
                {
                    mFWeili *= RGong.Tianfu.Value1;
                }
                if (RGong.Tianfu.Type1 == EnumFujiaSX.WeiliJian
                    && _MainSkillS.Type == EnumSkillType.Jian)
                {
                    mFWeili *= RGong.Tianfu.Value1;
                }
                if (RGong.Tianfu.Type1 == EnumFujiaSX.WeiliQuanzhang
                    && _MainSkillS.Type == EnumSkillType.Quanzhang)
                {
                    mFWeili *= RGong.Tianfu.Value1;
                }
                if (RGong.Tianfu.Type1 == EnumFujiaSX.WeiliZhitui
                    && _MainSkillS.Type == EnumSkillType.Zhitui)
                {
                    mFWeili *= RGong.Tianfu.Value1;
                }
                // A TJiujie defender raises the attacker's power by half.
                if (RFang.ZBTeji != null && RFang.ZBTeji.ZKey == "TJiujie")
                {
                    mFWeili *= 1.5f;
                }
                // Player side: +5 power per Henglian level.
                if (RGong.IsPlayer || RGong.IsPlayerDizi)
                {
                    int mIJZ = LinS.JianzhuLevelDic[EnumJianzhu.Henglian];
                    mFWeili += 5 * mIJZ;
                }

                Debug.Log(RGong.Name + " " + mFWeili);

                float mFXiangguan = 0f;
                float mFGSX = 0f;
                float mFFSX = 0f;
                // Aptitude ratio: the attacker's aptitude for the skill's type over the
                // defender's, each including a matching talent and floored at 1, then clamped to
                // 0.6–1.6. 80 against 50 gives 1.6. Bare hands use 0.7, and a type outside the
                // five listed gives 1.
                if (_MainSkillS != null && _MainSkillS.ZKey.Length > 0)
                {

                    switch (_MainSkillS.Type)
                    {
                        case EnumSkillType.Andu:
                            if (RGong.Tianfu.Type1 == EnumFujiaSX.XSAndu)
                            {
                                mFGSX = (RGong.XishuAndu + RGong.Tianfu.Value1);
                            }
                            else
                            {
                                mFGSX = (RGong.XishuAndu);
                            }
                            if (RFang.Tianfu.Type1 == EnumFujiaSX.XSAndu)
                            {
                                mFFSX = (RFang.XishuAndu + RFang.Tianfu.Value1);
                            }
                            else
                            {
                                mFFSX = (RFang.XishuAndu);
                            }
                            break;
                        case EnumSkillType.Bingqi:
                            if (RGong.Tianfu.Type1 == EnumFujiaSX.XSBingqi)
                            {
                                mFGSX = (RGong.XishuBingqi + RGong.Tianfu.Value1);
                            }
                            else
                            {
                                mFGSX = (RGong.XishuBingqi);
                            }
                            if (RFang.Tianfu.Type1 == EnumFujiaSX.XSBingqi)
                            {
                                mFFSX = (RFang.XishuBingqi + RFang.Tianfu.Value1);
                            }
                            else
                            {
                                mFFSX = (RFang.XishuBingqi);
                            }
                            break;

                        case EnumSkillType.Jian:
                            if (RGong.Tianfu.Type1 == EnumFujiaSX.XSJian)
                            {
                                mFGSX = (RGong.XishuJian + RGong.Tianfu.Value1);
                            }
                            else
                            {
                                mFGSX = (RGong.XishuJian);
                            }

                            if (RFang.Tianfu.Type1 == EnumFujiaSX.XSJian)
                            {
                                mFFSX = (RFang.XishuJian + RFang.Tianfu.Value1);
                            }
                            else
                            {
                                mFFSX = (RFang.XishuJian);
                            }
                            break;

                        case EnumSkillType.Quanzhang:
                            if (RGong.Tianfu.Type1 == EnumFujiaSX.XSQuanzhang)
                            {
                                mFGSX = (RGong.XishuQuanzhang + RGong.Tianfu.Value1);
                            }
                            else
                            {
                                mFGSX = (RGong.XishuQuanzhang);
                            }

                            if (RFang.Tianfu.Type1 == EnumFujiaSX.XSQuanzhang)
                            {
                                mFFSX = (RFang.XishuQuanzhang + RFang.Tianfu.Value1);
                            }
                            else
                            {
                                mFFSX = (RFang.XishuQuanzhang);
                            }
                            break;

                        case EnumSkillType.Zhitui:
                            if (RGong.Tianfu.Type1 == EnumFujiaSX.XSZhitui)
                            {
                                mFGSX = (RGong.XishuZhitui + RGong.Tianfu.Value1);
                            }
                            else
                            {
                                mFGSX = (RGong.XishuZhitui);
                            }

                            if (RFang.Tianfu.Type1 == EnumFujiaSX.XSZhitui)
                            {
                                mFFSX = (RFang.XishuZhitui + RFang.Tianfu.Value1);
                            }
                            else
                            {
                                mFFSX = (RFang.XishuZhitui);
                            }
                            break;
                        default:
                            break;
                    }
                    mFGong = (mFGSX);
                    mFFang = (mFFSX);
                    if (mFGong < 1)
                    {
                        mFGong = 1;
                    }
                    if (mFFang < 1)
                    {
                        mFFang = 1;
                    }
                    if (mFGSX < 1)
                    {
                        mFGSX = 1;
                    }
                    if (mFFSX < 1)
                    {
                        mFFSX = 1;
                    }
                    mFXiangguan = (mFGSX / mFFSX);
                }
                else
                {
                    mFXiangguan = 0.7f;
                }
                if (mFXiangguan > 1.6f)
                {
                    mFXiangguan = 1.6f;
                }
                if (mFXiangguan < 0.6f)
                {
                    mFXiangguan = 0.6f;
                }
                // Equipment ratio: weapon MainShuxing over armor MainShuxing, clamped to 0.7–1.5.
                // A weapon alone gives 1.5, armor alone 0.7 and neither 1. A Fangyu talent on the
                // defender is added after the clamp.
                float mFQixie = 0f;
                bool mIsZQW = false;
                bool mIsFJW = false;
                if (RGong.ZBWeapon != null && RGong.ZBWeapon.ZKey != string.Empty)
                {
                    mIsZQW = true;
                }
                if (RFang.ZBArmor != null && RFang.ZBArmor.ZKey != string.Empty)
                {
                    mIsFJW = true;
                }
                if (mIsZQW && mIsFJW)
                {
                    mFGong = (RGong.ZBWeapon.MainShuxing);
                    mFFang = (RFang.ZBArmor.MainShuxing);
                    if (mFGong < 1)
                    {
                        mFGong = 1;
                    }
                    if (mFFang < 1)
                    {
                        mFFang = 1;
                    }
                    mFQixie = (mFGong / mFFang);
                    if (mFQixie > 1.5f)
                    {
                        mFQixie = 1.5f;
                    }
                    if (mFQixie < 0.7f)
                    {
                        mFQixie = 0.7f;
                    }
                }
                else if (mIsZQW)
                {
                    mFQixie = 1.5f;
                }
                else if (mIsFJW)
                {
                    mFQixie = 0.7f;
                }
                else
                {
                    mFQixie = 1f;
                }
                if (RFang.Tianfu.Type1 == EnumFujiaSX.Fangyu)
                {
                    mFQixie += RFang.Tianfu.Value1;
                }

                // Jiali multiplies damage by the inner skill's JialiXiaoguo + 0.9, so 0.3 gives
                // 1.2.
                float mFJiali = 0f;
                if (_isJiali)
                {
                    mFJiali = (RGong.ZBNeigong.JialiXiaoguo + 0.9f);
                }
                else
                {
                    mFJiali = 1f;
                }
                //判断胡替
                float mFHuti = 0f;
                float mFHutiJilv = 0f;
                // Protection chance comes from the defender's inner skill HutiJilv plus a matching
                // talent. Without an inner skill it is 0, and the roll below can then never pass.
                if (RFang.ZBNeigong != null && RFang.ZBNeigong.ZKey != string.Empty)
                {
                    mFHutiJilv = (RFang.ZBNeigong.HutiJilv);

                    if (RFang.Tianfu.Type1 == EnumFujiaSX.HutiJilv)
                    {
                        mFHutiJilv += RFang.Tianfu.Value1;
                    }
                }
                else
                {
                    mFHutiJilv = 0f;
                }
                if (UnityEngine.Random.Range(0f, 1000f) < (mFHutiJilv * 1000))
                {
                    mD.IsFangHuti = true;
                }

                // Protected damage is multiplied by 1.1 − HutiXiaoguo, so 0.5 leaves 60%.
                if (mD.IsFangHuti)
                {
                    mFHuti = (1.1f - RFang.ZBNeigong.HutiXiaoguo);
                }
                else
                {
                    mFHuti = 1;
                }

                // A parry keeps 65% of the damage, and a critical hit deals 160%.
                float mFZhaojia = 1f;

                if (mD.IsZhaojia)
                {
                    mFZhaojia = 0.65f;
                }
                float mFBaoji = 1f;
                if (mD.IsBaoji)
                {
                    mFBaoji = 1.6f;
                }
                // Damage reduction is 1 − Mianshang/3000, minus a Miaoshang talent, floored at
                // 0.4. Mianshang 600 gives 0.8.
                float mFMianshang = 1f;
                mFMianshang = 1f - (RFang.Mianshang / 3000f);
                if (RFang.Tianfu.Type1 == EnumFujiaSX.Miaoshang)
                {
                    mFMianshang -= RFang.Tianfu.Value1;
                }
                if (mFMianshang < 0.4f)
                {
                    mFMianshang = 0.4f;
                }

                // Each step of Zhuanshi difference shifts damage by 15%, clamped to 0.2–1.8. 2
                // against 0 gives 1.3.
                float mFZhuanshi = 1f;
                mFZhuanshi += (RGong.Zhuanshi * 0.15f);
                mFZhuanshi -= (RFang.Zhuanshi * 0.15f);

                if (mFZhuanshi > 1.8f)
                {
                    mFZhuanshi = 1.8f;
                }
                if (mFZhuanshi < 0.2f)
                {
                    mFZhuanshi = 0.2f;
                }

                // Example: Weili 200, aptitude 1.2, critical 1.6, reduction 0.8 and all other
                // factors 1 give 200 × 1.2 × 1.6 × 0.8 × 0.7 ≈ 215.
                float mFShanghai = mFWeili * mFXiangguan * mFQixie * mFJiali * mFHuti * mFZhaojia * mFBaoji * mFMianshang * mFZhuanshi * 0.7f;

                // Level-gap tiers: above 20 doubles the damage, 11–20 gives ×1.4, 6–10 ×1.2, −4 to
                // 5 no change, −9 to −5 ×0.7, −19 to −10 ×0.5, and −20 or below ×0.25.
                int mIDengji = (RGong.Level - RFang.Level);
                if (mIDengji > 20)
                {
                    mFShanghai *= 2f;
                }
                else if (mIDengji > 10)
                {
                    mFShanghai *= 1.4f;
                }
                else if (mIDengji > 5)
                {
                    mFShanghai *= 1.2f;
                }
                else if (mIDengji > -5)
                {
                    mFShanghai *= 1f;
                }
                else if (mIDengji > -10)
                {
                    mFShanghai *= 0.7f;
                }
                else if (mIDengji > -20)
                {
                    mFShanghai *= 0.5f;
                }
                else
                {
                    mFShanghai *= 0.25f;
                }
                if (RGong.Tianfu.Type1 == EnumFujiaSX.ZuizhongDamage)
                {
                    mFShanghai *= (1f + RGong.Tianfu.Value1);
                }
                // Player side: +0.2% damage per Henglian level.
                if (RGong.IsPlayer || RGong.IsPlayerDizi)
                {
                    int mIJZ = LinS.JianzhuLevelDic[EnumJianzhu.Henglian];
                    mFShanghai *= (1f+0.2f*mIJZ/100);
                }
                // Results under 15 become a random value from 10 to 20, and results over 2000 a
                // random value from 2050 to 2100. The teji and MenpaiLevel factors after this can
                // still move the value outside those bounds.
                if (mFShanghai < 15)
                {
                    mFShanghai = UnityEngine.Random.Range(10f, 20f);
                }
                if (mFShanghai > 2000)
                {
                    mFShanghai = 2000 + UnityEngine.Random.Range(50f, 100f);
                }
                if (RFang.ZBTeji != null)
                {
                    if (RFang.ZBTeji.ZKey == "TLongxiang" || RFang.ZBTeji.ZKey == "TWuwo")
                    {
                        mFShanghai *= 0.8f;
                    }
                }
                // Teji factors stack: TQiguang on both sides gives 1.15 × 0.85 ≈ 0.98.
                if (RGong.ZBTeji != null)
                {
                    if (RGong.ZBTeji.ZKey == "TQiguang" || RGong.ZBTeji.ZKey == "THubo")
                    {
                        mFShanghai *= 1.15f;
                    }
                }
                if (RFang.ZBTeji != null)
                {
                    if (RFang.ZBTeji.ZKey == "TQiguang")
                    {
                        mFShanghai *= 0.85f;
                    }
                }
                if (RFang.ZBTeji != null)
                {
                    if (RFang.ZBTeji.ZKey == "TYinyang")
                    {
                        mFShanghai *= 0.75f;
                    }
                }
                // Below MenpaiLevel 10, all damage on both sides is cut to 70%; below 20, it is
                // cut to 85%.
                if (LinS.MenpaiLevel < 10)
                {
                    mFShanghai *= 0.7f;
                }
                else if (LinS.MenpaiLevel < 20)
                {
                    mFShanghai *= 0.85f;
                }
                // In fights other than Jianghul, Lueduo, LunjianTZ and Tiguan, a low MenpaiLevel
                // sets floors for the player side and caps for enemies. At level 3 or below,
                // player hits under 120 become 115–125 and enemy hits over 80 become 70–80. At
                // levels 4–6, player hits under 140 become 135–145 and enemy hits over 150 become
                // 140–160.
                if(LinS.FightInfo.FightType != EnumFightType.Jianghul
                && LinS.FightInfo.FightType != EnumFightType.Lueduo
                && LinS.FightInfo.FightType != EnumFightType.LunjianTZ
                && LinS.FightInfo.FightType != EnumFightType.Tiguan)
            {
                    if(LinS.MenpaiLevel <= 3)
                    {
                        if(RGong.IsPlayerDizi || RGong.IsPlayer)
                        {
                            if (mFShanghai < 120)
                            {
                                mFShanghai = UnityEngine.Random.Range(115f, 125f);
                            }
                        }
                        else
                        {
                            if (mFShanghai > 80)
                            {
                                mFShanghai = UnityEngine.Random.Range(70f, 80f);
                            }
                        }
                    }
                    else if(LinS.MenpaiLevel <= 6)
                    {
                        if(RGong.IsPlayerDizi || RGong.IsPlayer)
                        {
                            if (mFShanghai < 140)
                            {
                                mFShanghai = UnityEngine.Random.Range(135f, 145f);
                            }
                        }
                        else
                        {
                            if (mFShanghai > 150)
                            {
                                mFShanghai = UnityEngine.Random.Range(140f, 160f);
                            }
                        }
                    }
                }
                // Juezhao types: AddDamage multiplies by 1 + Shuxing × 1.6, so 0.5 gives ×1.8.
                // Duoci keeps the per-strike Value and sets the strike count to Shuxing truncated.
                // HPBi and ManaBi add Shuxing times the attacker's max HP or max mana, and DEBUFF
                // only passes on the debuff. Values are truncated to int.
                if (_isWuqiJuezhao || _isKongshouJuezhao)
                {
                    mD.IsJuezhao = true;
                    mD.JuezhaoType = _GongJuezhao.Type;
                    switch (_GongJuezhao.Type)
                    {
                        case EnumJuezhaoType.AddDamage:
                            mFShanghai *= (1f + _GongJuezhao.Shuxing * 1.6f);
                            mD.Value = (int)mFShanghai;
                            break;
                        case EnumJuezhaoType.DEBUFF:
                            mD.DeBuff = _GongJuezhao.DeBuff;
                            break;
                        case EnumJuezhaoType.Duoci:
                            mD.DuociNum = (int)_GongJuezhao.Shuxing;
                            mD.Value = (int)mFShanghai;
                            break;
                        case EnumJuezhaoType.HPBi:
                            mD.Value = (int)(mFShanghai + RGong.MaxHP * _GongJuezhao.Shuxing);
                            break;
                        case EnumJuezhaoType.ManaBi:
                            mD.Value = (int)(mFShanghai + RGong.MaxMana * _GongJuezhao.Shuxing);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // A normal attack stores the damage truncated to int.
                    mD.Value = (int)(mFShanghai);
                }
            }
            return mD;
        }
        /// <summary>
        /// Result for a support juezhao: always a hit, carrying either a buff or an amount equal to
        /// Shuxing times the caster's max HP or max mana. MaxHP 2000 with Shuxing 0.2 gives 400.
        /// Other juezhao types return null. Amounts are read from RGong.
        /// </summary>
        GongFangD JisuanGF(RenD CoGD)//伤药
        {
            if (_GongJuezhao.Type != EnumJuezhaoType.HuifuHP && _GongJuezhao.Type != EnumJuezhaoType.HuifuMana && _GongJuezhao.Type != EnumJuezhaoType.BUFF)
            {
                return null;
            }
            GongFangD mD = new GongFangD();
            mD.IsMingzhong = true;
            mD.JuezhaoType = _GongJuezhao.Type;
            switch (_GongJuezhao.Type)
            {
                case EnumJuezhaoType.BUFF:
                    mD.Buff = _GongJuezhao.Buff;
                    break;
                case EnumJuezhaoType.HuifuHP:
                    mD.Value = (int)(RGong.MaxHP * _GongJuezhao.Shuxing);
                    break;
                case EnumJuezhaoType.HuifuMana:
                    mD.Value = (int)(RGong.MaxMana * _GongJuezhao.Shuxing);
                    break;
                default:
                    break;
            }
            return mD;
        }
        /// <summary>
        /// Builds a buff of the given kind through BuffFun and adds it to the model's buff list.
        /// </summary>
        void AddBuff(GameObject CoOB, EnumBuff CoB)
        {
            BuffD mBD = BuffFun.GO.SCBuffD(CoB);
            CoOB.GetComponent<OnFightRen>().MeAddBuff(mBD);
        }
        /// <summary>
        /// Spawns the attack or support effect prefab, named by type plus Quanti or Danti, from
        /// LinS.FightFTX at 1.25 units above the given point.
        /// </summary>
        private void ShowGFTX(Vector3 CoV, EnumFTXType CoT, bool CoIsQuanti = false)
        {
            string mS = string.Empty;
            switch (CoT)
            {
                case EnumFTXType.Andu:
                    if (CoIsQuanti)
                    {
                        mS = "AnduQuanti";
                    }
                    else
                    {
                        mS = "AnduDanti";
                    }
                    break;
                case EnumFTXType.Bingqi:
                    if (CoIsQuanti)
                    {
                        mS = "BingqiQuanti";
                    }
                    else
                    {
                        mS = "BingqiDanti";
                    }
                    break;
                case EnumFTXType.BUFF:
                    if (CoIsQuanti)
                    {
                        mS = "BuffQuanti";
                    }
                    else
                    {
                        mS = "BuffDanti";
                    }
                    break;
                case EnumFTXType.DEBUFF:
                    if (CoIsQuanti)
                    {
                        mS = "DebuffQuanti";
                    }
                    else
                    {
                        mS = "DebuffDanti";
                    }
                    break;
                case EnumFTXType.HuifuHP:
                    if (CoIsQuanti)
                    {
                        mS = "HPHealQuanti";
                    }
                    else
                    {
                        mS = "HPHealDanti";
                    }
                    break;
                case EnumFTXType.HuifuMana:
                    if (CoIsQuanti)
                    {
                        mS = "ManaHealQuanti";
                    }
                    else
                    {
                        mS = "ManaHealDanti";
                    }
                    break;
                case EnumFTXType.Jian:
                    if (CoIsQuanti)
                    {
                        mS = "JianQuanti";
                    }
                    else
                    {
                        mS = "JianDanti";
                    }
                    break;
                case EnumFTXType.Quanzhang:
                    if (CoIsQuanti)
                    {
                        mS = "QuanzhangQuanti";
                    }
                    else
                    {
                        mS = "QuanzhangDanti";
                    }
                    break;
                case EnumFTXType.Zhitui:
                    if (CoIsQuanti)
                    {
                        mS = "ZhituiQuanti";
                    }
                    else
                    {
                        mS = "ZhituiDanti";
                    }
                    break;
                default:
                    break;
            }

            GameObject mOB = Instantiate(Resources.Load<GameObject>(LinS.FightFTX + mS), FTXParentTS);
            mOB.transform.position = new Vector3(CoV.x, CoV.y + 1.25f, CoV.z);

        }
        /// <summary>
        /// Spawns the defender's reaction effect (parry, dodge, death or protection) 0.9 units
        /// above the given point.
        /// </summary>
        private void ShowFFTX(Vector3 CoV, EnumFTXType CoT)
        {
            string mS = string.Empty;
            switch (CoT)
            {
                case EnumFTXType.Zhaojia:
                    mS = "Zhaojia";
                    break;
                case EnumFTXType.Shanbi:
                    mS = "Shanbi";
                    break;
                case EnumFTXType.Death:
                    mS = "Death";
                    break;
                case EnumFTXType.Huti:
                    mS = "Huti";
                    break;
                default:
                    break;
            }

            GameObject mOB = Instantiate(Resources.Load<GameObject>(LinS.FightFTX + mS), FTXParentTS);
            mOB.transform.position = new Vector3(CoV.x, CoV.y + 0.9f, CoV.z);
        }
        #endregion 
    }
}
