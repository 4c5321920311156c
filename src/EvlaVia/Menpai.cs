/*
 * Runs a building screen that moves the camera to a chosen building, opens that building's UI
 * panel, and handles building upgrades, tavern recruitment and the disciple-chooser tabs. A
 * building index from a button picks matching entries in JianzhuWZList, Jian3DNameList and
 * UIJianzhuList and is also cast to EnumJianzhu, so those lists must follow the enum's order.
 * Player data is read from and written back to the shared LinS store, and panels are redrawn from
 * it through RefreshJianzhu and the per-building Show methods. Each server action goes through
 * Net.Instance.Send with a callback that checks the SFanhui status first and changes LinS and the
 * UI only on success. Upgrade and recruit targets are kept in fields between the button press and
 * the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using EvlaVia;

namespace EvlaVia
{
    /// <summary>
    /// All public fields are set in the Inspector. Each building block below has the same parts: a
    /// Jianjie intro panel, optional extra tab panels, a level Text, an UpEXP Text, a currency Icon
    /// and the Toggle of its first tab.
    /// </summary>
    public class Menpai : MonoBehaviour
    {

        /// <summary>
        /// Found by GameObject name in Awake. Scene loads, prompts, the disciple chooser, item and
        /// CJ panels and timed delays all go through it.
        /// </summary>
        private SceneManagerFun SMF;

        /// <summary>
        /// Kaiguan turns every entry on or off together.
        /// </summary>
        public List<GameObject> KaiguanList;//开关的list

        /// <summary>
        /// CameraTS is the transform that gets moved. OnEnable copies only the position of
        /// CameraOriginTS onto it, not the rotation.
        /// </summary>
        public Transform CameraTS;
        public Transform CameraOriginTS;

        public Text TextMenpaiName;

        /// <summary>
        /// Parallel to LeibieJTOBList: entry i of each list belongs to the same category, and
        /// BtnLeibieTG reads one list and writes the other.
        /// </summary>
        public List<Toggle> LeibieTGList;
        public List<GameObject> LeibieJTOBList;

        /// <summary>
        /// Indexed by building number, matching the EnumJianzhu value. BtnCloseJuti sends the
        /// camera back to entry 13, so this list needs at least 14 entries.
        /// </summary>
        public List<Transform> JianzhuWZList;
        /// <summary>
        /// Jian3DNameList and UIJianzhuList use the same index as JianzhuWZList. BtnChooseJuti
        /// turns on exactly one entry of each.
        /// </summary>
        public List<GameObject> Jian3DNameList;

        public GameObject UIJianzhuBG;
        public List<GameObject> UIJianzhuList;

        public Text TTongqian;
        public Text TYanjiudian;
        public Text TTiekuang;
        public Text TPige;

        [Header("===具体===")]
        public GameObject ZhengdianJianjieOB;
        public GameObject ZhengdianXinxiOB;
        public GameObject ZhengdianFenpeiOB;
        public Text ZhengdianLevel;
        public Text ZhengdianUpEXP;
        public Image ZhengdianIcon;
        public Toggle ZhengdianFirstTG;
        public Text TMPXXName;
        public Text TMPXXLevel;
        public Text TMPXXShane;
        public Text TMPXXYanjiudian;
        public Text TMPXXTiekuang;
        public Text TMPXXPige;
        public Text TMPXXTime;
        public Text TMPXXRenshu;
        public Text TMPXXYingxl;
        public Text TMPXXLingjing;
        public Text TMPXXSkillNum;
        public Text TMPXXRenwuNum;
        public List<Text> ZhiwuTList;


        public GameObject JiuguanJianjieOB;
        public GameObject JiuguanZhaomuOB;
        public GameObject JiuguanXianghuoOB;
        public Text JiuguanLevel;
        public Text JiuguanUpEXP;
        public Image JiuguanIcon;
        public Toggle JiuguanFirstTG;
        /// <summary>
        /// Set by JiuguanZhaomuShow from the turn counters and cleared after a recruit result.
        /// BtnPutongZhaomu refuses to send while it is false.
        /// </summary>
        private bool _IsJiuguanCanPuZhao;
        public GameObject JiuguanZhaomuHuiheOB;
        public Text JiuguanZhaomuHuiheT;
        public Text JiuguanYuanbaoI;
        public GameObject ShowZhaomuOB;
        public Image SZMKuangIMG;
        public Image SMZIcon;
        public Text TSZMName;
        public Text TSZMWuxi;
        public Text TSZMNeigong;
        public Text TSZMKongshou;
        public Text TSZMWuqi;
        public Text TSZMQinggong;
        public Text TSZMTeji;
        public Text TSZMCount;
        public Text TSZMYXP;
        public ParticleSystem TSZMFTX;
        public GameObject SZMLuruOB;
        public GameObject SZMZhaoruOB;
        public GameObject SZMCloseOB;

        public GameObject CangkuJianjieOB;
        public Toggle CangkuFirstTG;

        public GameObject CJJianjieOB;
        public Toggle CJFirstTG;

        public GameObject YanwuJianjieOB;
        public Toggle YanwuFirstTG;
        public Text YanwuLevel;
        public Text YanwuUpEXP;
        public Image YanwuIcon;

        public GameObject NeixiuJianjieOB;
        public GameObject NeixiuXinxiOB;
        public Text NeixiuLevel;
        public Text NeixiuUpEXP;
        public Image NeixiuIcon;
        public Toggle NeixiuFirstTG;

        public GameObject HenglianJianjieOB;
        public GameObject HenglianXinxiOB;
        public Text HenglianLevel;
        public Text HenglianUpEXP;
        public Image HenglianIcon;
        public Toggle HenglianFirstTG;

        public GameObject MeihuaJianjieOB;
        public GameObject MeihuaXinxiOB;
        public Text MeihuaLevel;
        public Text MeihuaUpEXP;
        public Image MeihuaIcon;
        public Toggle MeihuaFirstTG;

        public GameObject ZhuzaoJianjieOB;
        public GameObject ZhuzaoXinxiOB;
        public Text ZhuzaoLevel;
        public Text ZhuzaoUpEXP;
        public Image ZhuzaoIcon;
        public Toggle ZhuzaoFirstTG;
        public Text ZhuzaoTigaoJilv;

        public GameObject ZhizaoJianjieOB;
        public GameObject ZhizaoXinxiOB;
        public Text ZhizaoLevel;
        public Text ZhizaoUpEXP;
        public Image ZhizaoIcon;
        public Toggle ZhizaoFirstTG;
        public Text ZhizaoTigaoJilv;

        public GameObject KuangchangJianjieOB;
        public Toggle KuangchangFirstTG;
        public Text KuangchangLevel;
        public Text KuangchangUpEXP;
        public Image KuangchangIcon;

        public GameObject ShoulieJianjieOB;
        public Toggle ShoulieFirstTG;
        public Text ShoulieLevel;
        public Text ShoulieUpEXP;
        public Image ShouilieIcon;

        public GameObject LilianJianjieOB;
        public Toggle LilianFirstTG;
        public Text LilianLevel;
        public Text LilianUpEXP;
        public Image LilianIcon;

        /// <summary>
        /// The building whose panel is open. BtnChooseJuti sets it only when the camera tween
        /// finishes, and BtnCloseJuti does not reset it. OnJianzhuShengjiCB writes the new level to
        /// this building and redraws it.
        /// </summary>
        private EnumJianzhu _NowJianzhuE = EnumJianzhu.None;
        /// <summary>
        /// Holds the building index between BtnShengji and the delayed YanshiShengji, which takes
        /// no argument and reads it from here.
        /// </summary>
        private int _nowShengjiWhich = -1;
        /// <summary>
        /// The candidate from the last successful recruit. BtnSZMZhaoru checks and sends its ZKey,
        /// and OnSZMZhaoruCB uses its ZKey and Name.
        /// </summary>
        private RenD _nowSZMDizi = new RenD();

        /// <summary>
        /// Needs a GameObject named SceneManagerFun that carries a SceneManagerFun component, or
        /// Find returns null and the next line throws. Registering as SMF.Menpai lets that manager
        /// call back into this screen.
        /// </summary>
        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            SMF.Menpai = this;
        }

        void OnEnable()
        {
            // Starts a new track only when none of the three is already playing, so coming back to
            // this screen keeps the current music going.
            if ((!AudioController.IsPlaying("BG2")) && (!AudioController.IsPlaying("BG3")) && (!AudioController.IsPlaying("BG4")))
            {
                // Range(0f, 100f) gives a float up to 100. A roll of 40 or less picks BG2 (about
                // 40%), a roll above 40 up to 70 picks BG3 (about 30%), and anything higher picks
                // BG4. For example, 55.2 plays BG3.
                float f = UnityEngine.Random.Range(0f, 100f);
                if (f <= 40)
                {
                    AudioController.PlayMusic("BG2");
                }
                else if (f <= 70)
                {
                    AudioController.PlayMusic("BG3");
                }
                else
                {
                    AudioController.PlayMusic("BG4");
                }
            }
            // Each time the object is enabled the screen returns to its overview state: categories
            // collapsed, camera at its origin, no 3D label and no building panel shown, and the
            // resource counters reloaded from LinS.
            TextMenpaiName.text = LinS.MenpaiName;
            foreach (Toggle aTg in LeibieTGList)
            {
                aTg.isOn = false;
            }
            foreach (GameObject aOB in LeibieJTOBList)
            {
                aOB.SetActive(false);
            }
            // The position snaps at once with no tween. Any rotation left over from a building
            // view stays until a later tween changes it.
            CameraTS.position = CameraOriginTS.position;
            foreach (GameObject aOB in Jian3DNameList)
            {
                aOB.SetActive(false);
            }
            foreach (GameObject aOB in UIJianzhuList)
            {
                aOB.SetActive(false);
            }
            UIJianzhuBG.SetActive(false);
            TTongqian.text = LinS.Tongqian.ToString();
            TYanjiudian.text = LinS.Yanjiudian.ToString();
            TTiekuang.text = LinS.Tiekuang.ToString();
            TPige.text = LinS.Pige.ToString();
        }

        public void BtnFanhuiSY()
        {
            AudioController.Play("Button2");
            // Leaves for the Main scene. No panel or camera state is reset here, because OnEnable
            // does that on the next visit.
            SMF.LoadScene("Main");
        }

        /// <summary>
        /// Redraws the same four counters that OnEnable sets, without resetting the camera or the
        /// panels.
        /// </summary>
        public void UIRefresh()
        {
            TTongqian.text = LinS.Tongqian.ToString();
            TYanjiudian.text = LinS.Yanjiudian.ToString();
            TTiekuang.text = LinS.Tiekuang.ToString();
            TPige.text = LinS.Pige.ToString();
        }

        public void Kaiguan(bool CoIsKai)
        {
            // Shows or hides every object in KaiguanList as a group. An empty list does nothing.
            for (int i = 0; i < KaiguanList.Count; i++)
            {
                KaiguanList[i].SetActive(CoIsKai);
            }
        }

        public void BtnLeibieTG(int CoWhich)
        {
            AudioController.Play("Button1");
            // Mirrors the toggle's current state onto the matching category object. CoWhich must
            // be a valid index in both parallel lists.
            LeibieJTOBList[CoWhich].SetActive(LeibieTGList[CoWhich].isOn);
        }

        public void BtnChooseJuti(int CoWhich)
        {
            AudioController.Play("Button1");
            // Collapses all categories and clears all labels before the new building is chosen, so
            // only one label is ever left on.
            foreach (GameObject aOB in LeibieJTOBList)
            {
                aOB.SetActive(false);
            }
            foreach (Toggle aTg in LeibieTGList)
            {
                aTg.isOn = false;
            }
            foreach (GameObject aOB in Jian3DNameList)
            {
                aOB.SetActive(false);
            }
            Jian3DNameList[CoWhich].SetActive(true);
            // Rotation and position tweens both last 1.5 seconds, so they finish together. Only
            // the position tween carries the completion handler.
            CameraTS.DORotateQuaternion(JianzhuWZList[CoWhich].rotation, 1.5f);
            CameraTS.DOMove(JianzhuWZList[CoWhich].position, 1.5f).OnComplete(() =>
            {
                // The building panel appears only after the camera has arrived. A second click
                // during the flight starts new tweens, and each completed tween then opens its own
                // panel.
                UIJianzhuBG.SetActive(true);
                foreach (GameObject aOB in UIJianzhuList)
                {
                    aOB.SetActive(false);
                }
                UIJianzhuList[CoWhich].SetActive(true);
                // RefreshJianzhu gets the building as a parameter. _NowJianzhuE is set afterwards,
                // so until the tween ends it still names the building that was open before.
                RefreshJianzhu((EnumJianzhu)CoWhich);
                _NowJianzhuE = (EnumJianzhu)CoWhich;
            });
        }

        public void BtnCloseJuti()
        {
            AudioController.Play("Button1");
            // Closes the chooser, item and CJ panels that some building tabs open, so none of them
            // stays on screen after the panel is gone.
            SMF.ShowChooseDizi(false);
            SMF.ShowWupin(false);
            SMF.ShowCJ(false);
            foreach (GameObject aOB in UIJianzhuList)
            {
                aOB.SetActive(false);
            }
            UIJianzhuBG.SetActive(false);
            foreach (GameObject aOB in Jian3DNameList)
            {
                aOB.SetActive(false);
            }
            // Entry 13 of JianzhuWZList is the return pose, and the camera glides back over the
            // same 1.5 seconds.
            CameraTS.DORotateQuaternion(JianzhuWZList[13].rotation, 1.5f);
            CameraTS.DOMove(JianzhuWZList[13].position, 1.5f);
        }

        public void BtnShengji(int CoWhich)
        {
            AudioController.Play("Button1");
            // The dictionary indexer throws if this building has no level entry. CoWhich is cast
            // directly, so button indices must equal EnumJianzhu values.
            int _nowJianzhuLevel = LinS.JianzhuLevelDic[(EnumJianzhu)CoWhich];
            // Levels up to 40 cost Tongqian. At level 10 the cost is 200 + 10 × 25 = 450, or 180 +
            // 10 × 20 = 380 when JQMubiao is Jichu. This check is only local, and the server
            // response decides the real result.
            if (_nowJianzhuLevel <= 40)
            {
                int needTongqian = 200 + _nowJianzhuLevel * 25;
                if (LinS.JQMubiao == EnumMubiao.Jichu)
                {
                    needTongqian = 180 + _nowJianzhuLevel * 20;
                }
                if (LinS.Tongqian < needTongqian)
                {
                    SMF.ShowTishi("你的铜钱不够，需要" + needTongqian, EnumTishiType.Xitong);
                    return;
                }
            }
            else
            {
                // Above level 40 the cost is Yinpiao, truncated to an int. At level 41 it is
                // (int)(50 + 61.5) = 111, or (int)(40 + 53.3) = 93 under Jichu.
                int needYinpiao = (int)(50 + _nowJianzhuLevel * 1.5f);
                if (LinS.JQMubiao == EnumMubiao.Jichu)
                {
                    needYinpiao = (int)(40 + _nowJianzhuLevel * 1.3f);
                }
                if (LinS.Yinpiao < needYinpiao)
                {
                    SMF.ShowTishi("你的银票不够，需要" + needYinpiao, EnumTishiType.Xitong);
                    return;
                }
            }
            // No building other than index 0 can reach the Zhengdian level. For example, with
            // Zhengdian at 5, a building at 5 is refused and one at 4 can go to 5. The currency
            // check runs first, so a player short on money sees that message instead.
            if (CoWhich != 0 && _nowJianzhuLevel >= LinS.JianzhuLevelDic[EnumJianzhu.Zhengdian])
            {
                SMF.ShowTishi("所有建筑不能超过正殿的等级", EnumTishiType.Xitong);
                return;
            }
            // Stored before the delay starts, because the request is only sent when SMF.ShowYanshi
            // invokes YanshiShengji.
            _nowShengjiWhich = CoWhich;
            SMF.ShowYanshi("建筑升级中", YanshiShengji);
        }

        void YanshiShengji()
        {
            // The server gets only the building index. It works out cost and level itself and
            // sends them back in the result.
            ActionParam actionParam = new ActionParam();
            actionParam["JianzhuInt"] = _nowShengjiWhich;
            Net.Instance.Send(1011, OnJianzhuShengjiCB, actionParam, true);
        }

        void OnJianzhuShengjiCB(ActionResult actionResult)
        {
            // A null result and any status not tested below are ignored without a prompt. Login
            // errors send the player back to the Denglu scene before any other check.
            if (actionResult != null)
            {
				if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
				{
					SMF.LoadScene("Denglu");
					return;
				}
				if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
				{
					SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
					return;
				}
				if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
				{
                    AudioController.Play("Shibai1");
					SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
					return;
				}
				if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
				{
                    AudioController.Play("Chenggong1");
					// A negative value from the server leaves the local currency unchanged.
					if (actionResult.Get<int>("Tongqian") >= 0)
					{
						LinS.Tongqian = actionResult.Get<int>("Tongqian");
					}
					if (actionResult.Get<int>("Yinpiao") >= 0)
					{
						LinS.Yinpiao = actionResult.Get<int>("Yinpiao");
					}
                    // The level is written to the open building, _NowJianzhuE, and not to
                    // _nowShengjiWhich. The two only match when the upgrade button belongs to the
                    // panel that is currently open.
                    if (_NowJianzhuE != EnumJianzhu.None)
                    {
					    LinS.JianzhuLevelDic[_NowJianzhuE] = actionResult.Get<int>("Level");
                    }
                    // Redraws the open panel so the new level, UpEXP and currency icon appear.
                    // Passing None does nothing.
                    RefreshJianzhu(_NowJianzhuE);
                    SMF.ShowDaTishi(ZFun.GO.GetJianzhuName(_NowJianzhuE) + "升级", "None");
                    // Every successful upgrade reports newbie step 14.
                    SMF.WanchengNewbie(14);
                    // This flag stays true only when every building other than Cangjing and
                    // Cangku is at level 3 or higher. Together with MenpaiLevel >= 3,
                    // that completes newbie step 15.
                    bool IsAllJianzhuLevelAtLeast3 = true;
                    foreach (var item in LinS.JianzhuLevelDic)
                    {
                        if (item.Key == EnumJianzhu.Cangjing || item.Key == EnumJianzhu.Cangku)
                        {
                            continue;
                        }
                        if (item.Value < 3)
                        {
                            IsAllJianzhuLevelAtLeast3 = false;
                        }
                    }
                    if (IsAllJianzhuLevelAtLeast3)
                    {
                        if (LinS.MenpaiLevel >= 3)
                        {
                            SMF.WanchengNewbie(15);
                        }
                    }
                    // Called after all LinS fields are updated, so the refresh sees the new
                    // currency and level.
                    SMF.RefreshData();
				}
            }
        }

        public void RefreshJianzhu(EnumJianzhu CoJ)
        {
            // Sends the building to its Show method. EnumJianzhu.None and any unlisted value fall
            // to default and leave the UI unchanged.
            switch (CoJ)
            {
                case EnumJianzhu.Zhengdian:
                    ZhengdianShow();
                    break;
                case EnumJianzhu.Jiuguan:
                    JiuguanShow();
                    break;
                case EnumJianzhu.Cangku:
                    CangkuShow();
                    break;
                case EnumJianzhu.Cangjing:
                    CJShow();
                    break;
                case EnumJianzhu.Yanwu:
                    YanwuShow();
                    break;
                case EnumJianzhu.Neixiu:
                    NeixiuShow();
                    break;
                case EnumJianzhu.Henglian:
                    HenglianShow();
                    break;
                case EnumJianzhu.Meihua:
                    MeihuaShow();
                    break;
                case EnumJianzhu.Zhuzao:
                    ZhuzaoShow();
                    break;
                case EnumJianzhu.Zhizao:
                    ZhizaoShow();
                    break;
                case EnumJianzhu.Kuangchang:
                    KuangchangShow();
                    break;
                case EnumJianzhu.Shoulie:
                    ShoulieShow();
                    break;
                case EnumJianzhu.Lilian:
                    LilianShow();
                    break;
                default:
                    break;
            }
        }
        #region "正殿"
        /// <summary>
        /// Opens the panel on its first tab and shows the level, upgrade cost text and currency
        /// icon. Every building Show method below repeats this pattern.
        /// </summary>
        private void ZhengdianShow()
        {
            ZhengdianJianjieOB.SetActive(true);
            ZhengdianXinxiOB.SetActive(false);
            ZhengdianFenpeiOB.SetActive(false);
            ZhengdianFirstTG.isOn = true;
            int nowLevel = LinS.JianzhuLevelDic[EnumJianzhu.Zhengdian];
            ZhengdianLevel.text = nowLevel.ToString();
            // The icon threshold of 40 matches BtnShengji, where levels up to 40 cost Tongqian and
            // higher levels cost Yinpiao.
            if (nowLevel <= 40)
            {
                ZhengdianIcon.overrideSprite = Resources.Load<Sprite>("Other/Tongqian");
            }
            else
            {
                ZhengdianIcon.overrideSprite = Resources.Load<Sprite>("Other/Yinpiao");
            }
            ZhengdianUpEXP.text = ZFun.GO.GetJianzhuUpEXP(nowLevel).ToString();
        }

        /// <summary>
        /// Tab 0 is the intro, tab 1 the sect info, tab 2 the Zhiwu assignment. Exactly one of the
        /// three panels is left active, and the data tabs are refilled each time they open.
        /// </summary>
        public void TGZhengdian(int CoI)
        {
            AudioController.Play("Button2");
            switch (CoI)
            {
                case 0:
                    ZhengdianJianjieOB.SetActive(true);
                    ZhengdianXinxiOB.SetActive(false);
                    ZhengdianFenpeiOB.SetActive(false);
                    break;
                case 1:
                    ZhengdianJianjieOB.SetActive(false);
                    ZhengdianXinxiOB.SetActive(true);
                    ZhengdianFenpeiOB.SetActive(false);
                    RefreshMenpaiXinxi();
                    break;
                case 2:
                    ZhengdianJianjieOB.SetActive(false);
                    ZhengdianXinxiOB.SetActive(false);
                    ZhengdianFenpeiOB.SetActive(true);
                    RefreshZhiwu();
                    break;
                default:
                    break;
            }
        }

        public void RefreshMenpaiXinxi()
        {
            TMPXXName.text = LinS.MenpaiName;
            TMPXXLevel.text = LinS.MenpaiLevel.ToString();
            TMPXXShane.text = LinS.MenpaiShane.ToString();
            TMPXXYanjiudian.text = LinS.Yanjiudian.ToString();
            TMPXXTiekuang.text = LinS.Tiekuang.ToString();
            TMPXXPige.text = LinS.Pige.ToString();
            // The value shown here comes straight from this call.
            TMPXXTime.text = ZFun.GO.GetJianghuTime();
            string renshuS = string.Empty;
            // The head count is the disciples plus one for the player, padded to two digits. With
            // 4 disciples it shows "05", and with 9 it shows "10".
            if (LinS.DiziList.Count + 1 < 10)
            {
                renshuS = "0" + (LinS.DiziList.Count + 1);
            }
            else
            {
                renshuS = (LinS.DiziList.Count + 1).ToString();
            }
            TMPXXRenshu.text = renshuS;
            TMPXXYingxl.text = LinS.Yingxiongling.ToString();
            TMPXXLingjing.text = LinS.Lingjing.ToString();
        }

        public void RefreshZhiwu()
        {
            // Slot 0 always shows the player's name. Slots from 1 up are filled from
            // LinS.ZhiwuList, so ZhiwuTList needs at least as many entries as that list.
            ZhiwuTList[0].text = RenFun.PlayerD.Name;
            RenD ZhiwuRen = new RenD();
            for (int i = 1; i < LinS.ZhiwuList.Count; i++)
            {
                // The key "-1" marks an empty slot. A key with no matching disciple also clears
                // the text instead of keeping the old name.
                if (LinS.ZhiwuList[i] != "-1")
                {
                    ZhiwuRen = ZFun.GO.GetRenDFromDiziList(LinS.ZhiwuList[i]);
                    if (ZhiwuRen != null)
                    {
                        ZhiwuTList[i].text = ZhiwuRen.Name;
                    }
                    else
                    {
                        ZhiwuTList[i].text = string.Empty;
                    }
                }
                else
                {
                    ZhiwuTList[i].text = string.Empty;
                }
            }
        }

        public void BtnChangeZhiwu(int CoI)
        {
            AudioController.Play("Button1");
            // Sets the chooser mode and the target Zhiwu slot in LinS before the chooser opens, so
            // the choice is tied to slot CoI.
            LinS.DiziToString = "GaiZhiwu";
            LinS.DiziToZhiwu = (EnumZhiwu)CoI;
            SMF.ShowChooseDizi(true);
        }
        #endregion

        #region "酒馆"
        /// <summary>
        /// Besides the usual level display, this hides any recruit result left over from a previous
        /// visit.
        /// </summary>
        private void JiuguanShow()
        {
            JiuguanJianjieOB.SetActive(true);
            JiuguanZhaomuOB.SetActive(false);
            JiuguanXianghuoOB.SetActive(false);
            ShowZhaomuOB.SetActive(false);
            JiuguanFirstTG.isOn = true;
            int nowLevel = LinS.JianzhuLevelDic[EnumJianzhu.Jiuguan];
            JiuguanLevel.text = nowLevel.ToString();
            if (nowLevel <= 40)
            {
                JiuguanIcon.overrideSprite = Resources.Load<Sprite>("Other/Tongqian");
            }
            else
            {
                JiuguanIcon.overrideSprite = Resources.Load<Sprite>("Other/Yinpiao");
            }
            JiuguanUpEXP.text = ZFun.GO.GetJianzhuUpEXP(nowLevel).ToString();
        }

        public void TGJiuguan(int CoI)
        {
            AudioController.Play("Button2");
            switch (CoI)
            {
                case 0:
                    JiuguanJianjieOB.SetActive(true);
                    JiuguanZhaomuOB.SetActive(false);
                    JiuguanXianghuoOB.SetActive(false);
                    // Tabs 0 and 1 close the chooser that tab 2 opens. Tab 2 only opens the
                    // chooser in Dagong mode and leaves the current tab panels as they are.
                    SMF.ShowChooseDizi(false);
                    break;
                case 1:
                    JiuguanJianjieOB.SetActive(false);
                    JiuguanZhaomuOB.SetActive(true);
                    JiuguanXianghuoOB.SetActive(false);
                    JiuguanZhaomuShow();
                    SMF.ShowChooseDizi(false);
                    break;
                case 2:
                    LinS.DiziToString = "Dagong";
                    SMF.ShowChooseDizi(true);
                    break;
                default:
                    break;
            }
        }

        private void JiuguanZhaomuShow()
        {
            // An ordinary recruit is allowed once at least 2 turns have passed since the last one.
            // With Zhaomu = 5, a Zong of 7 allows it, while a Zong of 6 shows the wait instead.
            if (LinS.HuiheDic[EnumHuihe.Zong] - LinS.HuiheDic[EnumHuihe.Zhaomu] >= 2)
            {
                _IsJiuguanCanPuZhao = true;
                JiuguanZhaomuHuiheOB.SetActive(false);
            }
            else
            {
                _IsJiuguanCanPuZhao = false;
                JiuguanZhaomuHuiheOB.SetActive(true);
                // The turns still to wait: with Zhaomu = 5 and Zong = 6 this shows 5 + 2 − 6 = 1.
                JiuguanZhaomuHuiheT.text = (LinS.HuiheDic[EnumHuihe.Zhaomu] + 2 - LinS.HuiheDic[EnumHuihe.Zong]).ToString();
            }
            JiuguanYuanbaoI.text = LinS.Yuanbao.ToString();
        }

        public void BtnPutongZhaomu()
        {
            AudioController.Play("Button1");
            // Uses the flag from the last JiuguanZhaomuShow call, not the current turn counters.
            if (!_IsJiuguanCanPuZhao)
            {
                SMF.ShowTishi("现在酒馆还没来江湖人物", EnumTishiType.Xitong);
                return;
            }
            // The request is sent only when the delay calls ZhaomuCallback.
            SMF.ShowYanshi("正在招募中……", ZhaomuCallback);
        }

        void ZhaomuCallback()
        {
            ActionParam actionParam = new ActionParam();
            actionParam["ZhaomuType"] = "Putong";
            Net.Instance.Send(1012, OnJiuguanZhaomuCB, actionParam, true);
        }

        void OnJiuguanZhaomuCB(ActionResult actionResult)
        {
            if (actionResult != null)
            {
				if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
				{
					SMF.LoadScene("Denglu");
					return;
				}
				if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
				{
					SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
					return;
				}
				if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
				{
					SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
					return;
				}
                // A raw status of 2 is handled as "not yet the recruit turn". It is tested before
                // Success, so it never reaches the success branch.
                if (actionResult.Get<int>("SFanhui") == 2)
                {
                    SMF.ShowTishi("未到招募回合", EnumTishiType.Xitong);
                    return;
                }
				if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
				{
					// The server returns the disciple key, whether the Yingxiongpu already holds
					// it, the new Yuanbao total and, for new entries, IsOK and Count.
					string DiziZKey = actionResult.Get<string>("DiziZKey");
					bool IsHave = false;
					if (actionResult.Get<int>("IsHave") == 1)
					{
						IsHave = true;
					}
					LinS.Yuanbao = actionResult.Get<int>("Yuanbao");
					// Builds the candidate locally from the key alone. _nowSZMDizi keeps it for a
					// later BtnSZMZhaoru.
					RenD tmpPlayerRen = RenFun.GO.SCPlayerDiziFromS(string.Empty, true, DiziZKey);
                    _nowSZMDizi = tmpPlayerRen;
                    ShowZhaomuOB.SetActive(true);
                    // The frame colour follows the candidate's Pinzhi, and the icon path is
                    // LinS.RenIcon plus the picture key.
                    SZMKuangIMG.color = ZFun.GO.GetColorFromPinzhi(_nowSZMDizi.Pinzhi, 1f);
                    SMZIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + _nowSZMDizi.PICZKey);
                    TSZMFTX.Play();
                    TSZMName.text = tmpPlayerRen.Name;
                    TSZMWuxi.text = ZFun.GO.GetXishuTypeName(tmpPlayerRen.XishuType);
					// Each equipment slot shows its name only when the object exists and has a
					// non-empty ZKey. Otherwise it shows "<无>".
					if (tmpPlayerRen.ZBNeigong != null && tmpPlayerRen.ZBNeigong.ZKey.Length > 0)
					{
						TSZMNeigong.text = tmpPlayerRen.ZBNeigong.Name;
					}
					else
					{
						TSZMNeigong.text = "<无>";
					}
					if (tmpPlayerRen.ZBKongshou != null && tmpPlayerRen.ZBKongshou.ZKey.Length > 0)
					{
						TSZMKongshou.text = tmpPlayerRen.ZBKongshou.Name;
					}
					else
					{
						TSZMKongshou.text = "<无>";
					}
					if (tmpPlayerRen.ZBQinggong != null && tmpPlayerRen.ZBQinggong.ZKey.Length > 0)
					{
						TSZMQinggong.text = tmpPlayerRen.ZBQinggong.Name;
					}
					else
					{
						TSZMQinggong.text = "<无>";
					}
					if (tmpPlayerRen.ZBWuqi != null && tmpPlayerRen.ZBWuqi.ZKey.Length > 0)
					{
						TSZMWuqi.text = tmpPlayerRen.ZBWuqi.Name;
					}
					else
					{
						TSZMWuqi.text = "<无>";
					}
					if (tmpPlayerRen.ZBTeji != null && tmpPlayerRen.ZBTeji.ZKey.Length > 0)
					{
						TSZMTeji.text = tmpPlayerRen.ZBTeji.Name;
					}
					else
					{
						TSZMTeji.text = "<无>";
					}
					// There are three outcomes. An already listed disciple allows only Close. An
					// entry with IsOK true can be taken in with Zhaoru. Otherwise the progress
					// count is shown and only Luru is offered.
					if (IsHave)
					{
                        AudioController.Play("Shibai1");
                        TSZMCount.text = "英雄谱已收录此弟子";
						TSZMYXP.transform.parent.gameObject.SetActive(false);
						SZMLuruOB.SetActive(false);
						SZMZhaoruOB.SetActive(false);
						SZMCloseOB.SetActive(true);
					}
					else
					{
                        AudioController.Play("Chenggong1");
						if (actionResult.Get<bool>("IsOK"))
						{
                            TSZMCount.text = "成功收录！";
							TSZMYXP.transform.parent.gameObject.SetActive(false);
							SZMLuruOB.SetActive(false);
							SZMZhaoruOB.SetActive(true);
							SZMCloseOB.SetActive(true);
                            ZFun.GO.YingxiongpSetOK(DiziZKey);
						}
						else
						{
							TSZMYXP.transform.parent.gameObject.SetActive(true);
                            // The added count is recorded locally, and the progress reads as the
                            // returned count over the number the candidate's Pinzhi needs.
                            TupleSP<RenD, int> tmpYXP = ZFun.GO.YingxiongpAdd(DiziZKey, actionResult.Get<int>("Count"));
							TSZMCount.text = actionResult.Get<int>("Count").ToString();
                            TSZMYXP.text = tmpYXP.Count + "/" + ZFun.GO.GetPinzhiNeedCount(tmpYXP.Data.Pinzhi);
                            SZMLuruOB.SetActive(true);
                            SZMZhaoruOB.SetActive(false);
                            SZMCloseOB.SetActive(false);
						}
					}
					// Both recruit kinds share this callback, so a Yuanbao recruit also restarts
					// the 2-turn wait for the ordinary one.
					LinS.HuiheDic[EnumHuihe.Zhaomu] = LinS.HuiheDic[EnumHuihe.Zong];
					_IsJiuguanCanPuZhao = false;
					JiuguanYuanbaoI.text = LinS.Yuanbao.ToString();
                    SMF.WanchengNewbie(7);
				}
            }
        }

        /// <summary>
        /// Unlike the ordinary recruit, this does not check _IsJiuguanCanPuZhao and sends at once
        /// with no delay.
        /// </summary>
        public void BtnYuanbaoZhaomu()
        {
            AudioController.Play("Button1");
            // The only local check is that at least 2 Yuanbao are held. The server still answers
            // with BuZu if it disagrees.
            if (LinS.Yuanbao < 2)
            {
                SMF.ShowTishi("你没有足够的元宝", EnumTishiType.Xitong);
                return;
            }
            ActionParam actionParam = new ActionParam();
            actionParam["ZhaomuType"] = "Yuanbao";
            Net.Instance.Send(1012, OnJiuguanZhaomuCB, actionParam, true);
        }

        public void BtnSZMClose()
        {
            AudioController.Play("Button2");
            ShowZhaomuOB.SetActive(false);
            JiuguanZhaomuShow();
        }

        public void BtnSZMZhaoru()
        {
            ShowZhaomuOB.SetActive(false);
            // The sect holds at most 12 disciples. The result panel closes first, so a refusal
            // here loses it.
            if (LinS.DiziList.Count >= 12)
            {
                AudioController.Play("Shibai1");
                SMF.ShowTishi("门派弟子已经满了", EnumTishiType.Xitong);
                return;
            }
			// Stops before any request if a disciple with the same ZKey is already in the sect.
			foreach (RenD aD in LinS.DiziList)
			{
				if (aD.ZKey == _nowSZMDizi.ZKey)
				{
                    AudioController.Play("Shibai1");
					SMF.ShowTishi("该弟子已经在门派阵容内了", EnumTishiType.Xitong);
					return;
				}
			}
            AudioController.Play("Button2");
			ActionParam actionParam = new ActionParam();
			// Sends only the candidate's key. The local list changes only when the server returns
			// Success.
			actionParam["ZHRenZkey"] = _nowSZMDizi.ZKey;
			Net.Instance.Send(1039, OnSZMZhaoruCB, actionParam, true);
        }

		void OnSZMZhaoruCB(ActionResult actionResult)
		{
            if (actionResult != null)
			{
				if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
				{
					SMF.LoadScene("Denglu");
					return;
				}
				if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
				{
					SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
					return;
				}
				if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
				{
					SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
					return;
				}
				if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
				{
					// Adds a fresh object built from the key, not the _nowSZMDizi instance shown
					// in the result panel.
					LinS.DiziList.Add(RenFun.GO.SCPlayerDiziFromS(string.Empty, true, _nowSZMDizi.ZKey));
                    SMF.ShowTishi(_nowSZMDizi.Name + "收到传书后，马不停蹄的回到门派内", EnumTishiType.Zhongyao);
					ShowZhaomuOB.SetActive(false);
					// Redraws the recruit tab so the wait counter and Yuanbao reflect the finished
					// recruit.
					JiuguanZhaomuShow();
				}
			}
		}
		#endregion

        #region "仓库"
        /// <summary>
        /// Opens on the intro tab with the item panel closed. The level read here is not shown on
        /// this panel.
        /// </summary>
        public void CangkuShow()
        {
            CangkuJianjieOB.SetActive(true);
            SMF.ShowWupin(false);
            CangkuFirstTG.isOn = true;
            int nowLevel = LinS.JianzhuLevelDic[EnumJianzhu.Cangku];
        }

        /// <summary>
        /// Tab 1 swaps the intro for the shared item panel owned by SMF, and tab 0 swaps it back.
        /// </summary>
        public void TGCangku(int CoI)
        {
            AudioController.Play("Button2");
            switch (CoI)
            {
                case 0:
                    CangkuJianjieOB.SetActive(true);
                    int nowLevel = LinS.JianzhuLevelDic[EnumJianzhu.Cangku];
                    SMF.ShowWupin(false);
                    break;
                case 1:
                    CangkuJianjieOB.SetActive(false);
                    SMF.ShowWupin(true);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region "藏经阁"
        /// <summary>
        /// Opens on the intro tab with the CJ panel hidden. TGCJ switches between the intro and the
        /// panel shown through SMF.
        /// </summary>
        private void CJShow()
        {
            CJJianjieOB.SetActive(true);
            SMF.ShowCJ(false);
            CJFirstTG.isOn = true;
        }

        public void TGCJ(int CoI)
        {
            AudioController.Play("Button2");
            switch (CoI)
            {
                case 0:
                    CJJianjieOB.SetActive(true);
                    SMF.ShowCJ(false);
                    break;
                case 1:
                    CJJianjieOB.SetActive(false);
                    SMF.ShowCJ(true);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region "演武厅"
        /// <summary>
        /// Shows the level, upgrade cost text and currency icon with the same 40-level currency
        /// threshold as the other buildings.
        /// </summary>
        private void YanwuShow()
        {
            YanwuJianjieOB.SetActive(true);
            YanwuFirstTG.isOn = true;
            int nowLevel = LinS.JianzhuLevelDic[EnumJianzhu.Yanwu];
            YanwuLevel.text = nowLevel.ToString();
            if (nowLevel <= 40)
            {
                YanwuIcon.overrideSprite = Resources.Load<Sprite>("Other/Tongqian");
            }
            else
            {
                YanwuIcon.overrideSprite = Resources.Load<Sprite>("Other/Yinpiao");
            }
            YanwuUpEXP.text = ZFun.GO.GetJianzhuUpEXP(nowLevel).ToString();
        }

        /// <summary>
        /// Tab 1 opens the disciple chooser in Yanwu mode without hiding the intro panel, and tab 0
        /// closes the chooser again.
        /// </summary>
        public void TGYanwu(int CoI)
        {
            AudioController.Play("Button2");
            switch (CoI)
            {
                case 0:
                    YanwuJianjieOB.SetActive(true);
                    SMF.ShowChooseDizi(false);
                    break;
                case 1:
                    LinS.DiziToString = "Yanwu";
                    SMF.ShowChooseDizi(true);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region "内修室"
        /// <summary>
        /// Resets to the intro tab with the info panel hidden, then shows level, cost text and
        /// currency icon.
        /// </summary>
        private void NeixiuShow()
        {
            NeixiuJianjieOB.SetActive(true);
            NeixiuXinxiOB.SetActive(false);
           NeixiuFirstTG.isOn = true;
            int nowLevel = LinS.JianzhuLevelDic[EnumJianzhu.Neixiu];
            NeixiuLevel.text = nowLevel.ToString();
            if (nowLevel <= 40)
            {
                NeixiuIcon.overrideSprite = Resources.Load<Sprite>("Other/Tongqian");
            }
            else
            {
                NeixiuIcon.overrideSprite = Resources.Load<Sprite>("Other/Yinpiao");
            }
            NeixiuUpEXP.text = ZFun.GO.GetJianzhuUpEXP(nowLevel).ToString();
        }

        /// <summary>
        /// Switches between the intro and info panels. Any other index leaves both unchanged.
        /// </summary>
        public void TGNeixiu(int CoI)
        {
            AudioController.Play("Button2");
            switch (CoI)
            {
                case 0:
                    NeixiuJianjieOB.SetActive(true);
                    NeixiuXinxiOB.SetActive(false);
                    break;
                case 1:
                    NeixiuJianjieOB.SetActive(false);
                    NeixiuXinxiOB.SetActive(true);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region "横练房"
        /// <summary>
        /// Same layout as Neixiu: intro tab first, then level, cost text and currency icon.
        /// </summary>
        private void HenglianShow()
        {
            HenglianJianjieOB.SetActive(true);
            HenglianXinxiOB.SetActive(false);
            HenglianFirstTG.isOn = true;
            int nowLevel = LinS.JianzhuLevelDic[EnumJianzhu.Henglian];
            HenglianLevel.text = nowLevel.ToString();
            if (nowLevel <= 40)
            {
                HenglianIcon.overrideSprite = Resources.Load<Sprite>("Other/Tongqian");
            }
            else
            {
                HenglianIcon.overrideSprite = Resources.Load<Sprite>("Other/Yinpiao");
            }
            HenglianUpEXP.text = ZFun.GO.GetJianzhuUpEXP(nowLevel).ToString();
        }

        /// <summary>
        /// Exactly one of the two panels is active after tab 0 or 1.
        /// </summary>
        public void TGHenglian(int CoI)
        {
            AudioController.Play("Button2");
            switch (CoI)
            {
                case 0:
                    HenglianJianjieOB.SetActive(true);
                    HenglianXinxiOB.SetActive(false);
                    break;
                case 1:
                    HenglianJianjieOB.SetActive(false);
                    HenglianXinxiOB.SetActive(true);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region "梅花桩"
        /// <summary>
        /// Resets to the intro tab and fills level, cost text and currency icon like the other
        /// buildings.
        /// </summary>
        private void MeihuaShow()
        {
            MeihuaJianjieOB.SetActive(true);
            MeihuaXinxiOB.SetActive(false);
           MeihuaFirstTG.isOn = true;
            int nowLevel = LinS.JianzhuLevelDic[EnumJianzhu.Meihua];
            MeihuaLevel.text = nowLevel.ToString();
            if (nowLevel <= 40)
            {
                MeihuaIcon.overrideSprite = Resources.Load<Sprite>("Other/Tongqian");
            }
            else
            {
                MeihuaIcon.overrideSprite = Resources.Load<Sprite>("Other/Yinpiao");
            }
            MeihuaUpEXP.text = ZFun.GO.GetJianzhuUpEXP(nowLevel).ToString();
        }

        /// <summary>
        /// Switches between the intro and info panels. Indices other than 0 and 1 are ignored.
        /// </summary>
        public void TGMeihua(int CoI)
        {
            AudioController.Play("Button2");
            switch (CoI)
            {
                case 0:
                    MeihuaJianjieOB.SetActive(true);
                    MeihuaXinxiOB.SetActive(false);
                    break;
                case 1:
                    MeihuaJianjieOB.SetActive(false);
                    MeihuaXinxiOB.SetActive(true);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region "铸造体"
        /// <summary>
        /// On top of the usual level display, this shows the bonus rate derived from the level.
        /// </summary>
        private void ZhuzaoShow()
        {
            ZhuzaoJianjieOB.SetActive(true);
            ZhuzaoXinxiOB.SetActive(false);
            ZhuzaoFirstTG.isOn = true;
            int nowLevel = LinS.JianzhuLevelDic[EnumJianzhu.Zhuzao];
            ZhuzaoLevel.text = nowLevel.ToString();
            ZhuzaoUpEXP.text = ZFun.GO.GetJianzhuUpEXP(nowLevel).ToString();
            if (nowLevel <= 40)
            {
                ZhuzaoIcon.overrideSprite = Resources.Load<Sprite>("Other/Tongqian");
            }
            else
            {
                ZhuzaoIcon.overrideSprite = Resources.Load<Sprite>("Other/Yinpiao");
            }
            // The rate is the level × 0.15 shown as a percent. Level 10 shows "1.5 %" and level 20
            // shows "3 %".
            ZhuzaoTigaoJilv.text = (LinS.JianzhuLevelDic[EnumJianzhu.Zhuzao] * 0.15f).ToString() + " %";
        }

        /// <summary>
        /// Switches between the intro and info panels the same way as the other two-tab buildings.
        /// </summary>
        public void TGZhuzao(int CoI)
        {
            AudioController.Play("Button2");
            switch (CoI)
            {
                case 0:
                    ZhuzaoJianjieOB.SetActive(true);
                    ZhuzaoXinxiOB.SetActive(false);
                    break;
                case 1:
                    ZhuzaoJianjieOB.SetActive(false);
                    ZhuzaoXinxiOB.SetActive(true);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region "治造体"
        /// <summary>
        /// Same display as Zhuzao, including a rate of 0.15 per level.
        /// </summary>
        private void ZhizaoShow()
        {
            ZhizaoJianjieOB.SetActive(true);
            ZhizaoXinxiOB.SetActive(false);
            ZhizaoFirstTG.isOn = true;
            int nowLevel = LinS.JianzhuLevelDic[EnumJianzhu.Zhizao];
            ZhizaoLevel.text = nowLevel.ToString();
            ZhizaoUpEXP.text = ZFun.GO.GetJianzhuUpEXP(nowLevel).ToString();
            if (nowLevel <= 40)
            {
                ZhizaoIcon.overrideSprite = Resources.Load<Sprite>("Other/Tongqian");
            }
            else
            {
                ZhizaoIcon.overrideSprite = Resources.Load<Sprite>("Other/Yinpiao");
            }
            // At level 4 this shows 4 × 0.15 = "0.6 %".
            ZhizaoTigaoJilv.text = (LinS.JianzhuLevelDic[EnumJianzhu.Zhizao] * 0.15f).ToString() + " %";
        }

        /// <summary>
        /// Tab 0 shows the intro and tab 1 the info panel.
        /// </summary>
        public void TGZhizao(int CoI)
        {
            AudioController.Play("Button2");
            switch (CoI)
            {
                case 0:
                    ZhizaoJianjieOB.SetActive(true);
                    ZhizaoXinxiOB.SetActive(false);
                    break;
                case 1:
                    ZhizaoJianjieOB.SetActive(false);
                    ZhizaoXinxiOB.SetActive(true);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region "矿场"
        /// <summary>
        /// Shows level, cost text and currency icon. The only other tab is the disciple chooser.
        /// </summary>
        private void KuangchangShow()
        {
            KuangchangJianjieOB.SetActive(true);
            KuangchangFirstTG.isOn = true;
            int nowLevel = LinS.JianzhuLevelDic[EnumJianzhu.Kuangchang];
            KuangchangLevel.text = nowLevel.ToString();
            if (nowLevel <= 40)
            {
                KuangchangIcon.overrideSprite = Resources.Load<Sprite>("Other/Tongqian");
            }
            else
            {
                KuangchangIcon.overrideSprite = Resources.Load<Sprite>("Other/Yinpiao");
            }
            KuangchangUpEXP.text = ZFun.GO.GetJianzhuUpEXP(nowLevel).ToString();
        }

        /// <summary>
        /// Tab 1 opens the chooser in Kuangchang mode. The mode string is set before the chooser
        /// opens.
        /// </summary>
        public void TGKuangchang(int CoI)
        {
            AudioController.Play("Button2");
            switch (CoI)
            {
                case 0:
                    KuangchangJianjieOB.SetActive(true);
                    SMF.ShowChooseDizi(false);
                    break;
                case 1:
                    LinS.DiziToString = "Kuangchang";
                    SMF.ShowChooseDizi(true);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region "狩猎场"
        /// <summary>
        /// Same display as Kuangchang. The icon field here is ShouilieIcon.
        /// </summary>
        private void ShoulieShow()
        {
            ShoulieJianjieOB.SetActive(true);
            ShoulieFirstTG.isOn = true;
            int nowLevel = LinS.JianzhuLevelDic[EnumJianzhu.Shoulie];
            ShoulieLevel.text = nowLevel.ToString();
            if (nowLevel <= 40)
            {
                ShouilieIcon.overrideSprite = Resources.Load<Sprite>("Other/Tongqian");
            }
            else
            {
                ShouilieIcon.overrideSprite = Resources.Load<Sprite>("Other/Yinpiao");
            }
            ShoulieUpEXP.text = ZFun.GO.GetJianzhuUpEXP(nowLevel).ToString();
        }

        /// <summary>
        /// Tab 1 opens the chooser in Shoulie mode, and tab 0 closes it.
        /// </summary>
        public void TGShoulie(int CoI)
        {
            AudioController.Play("Button2");
            switch (CoI)
            {
                case 0:
                    ShoulieJianjieOB.SetActive(true);
                    SMF.ShowChooseDizi(false);
                    break;
                case 1:
                    LinS.DiziToString = "Shoulie";
                    SMF.ShowChooseDizi(true);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region "历练场"
        /// <summary>
        /// Same display pattern as the other buildings, with the 40-level currency threshold.
        /// </summary>
        private void LilianShow()
        {
            LilianJianjieOB.SetActive(true);
            LilianFirstTG.isOn = true;
            int nowLevel = LinS.JianzhuLevelDic[EnumJianzhu.Lilian];
            LilianLevel.text = nowLevel.ToString();
            if (nowLevel <= 40)
            {
                LilianIcon.overrideSprite = Resources.Load<Sprite>("Other/Tongqian");
            }
            else
            {
                LilianIcon.overrideSprite = Resources.Load<Sprite>("Other/Yinpiao");
            }
            LilianUpEXP.text = ZFun.GO.GetJianzhuUpEXP(nowLevel).ToString();
        }

        /// <summary>
        /// Tab 1 opens the chooser in Lilian mode, and tab 0 closes it and shows the intro again.
        /// </summary>
        public void TGLilian(int CoI)
        {
            AudioController.Play("Button2");
            switch (CoI)
            {
                case 0:
                    LilianJianjieOB.SetActive(true);
                    SMF.ShowChooseDizi(false);
                    break;
                case 1:
                    LinS.DiziToString = "Lilian";
                    SMF.ShowChooseDizi(true);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }

}
