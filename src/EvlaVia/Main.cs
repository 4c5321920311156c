/*
 * Runs the main hub screen. Start appends twenty main-line entries, read from SQLite, to
 * LinS.ZhuxianList. OnEnable picks music, sets the newbie-guide state, shows one background page,
 * fills the top bar through ZInit and, in about one enable in five, asks the server for a sync.
 * The sync reply overwrites many LinS values and then calls SMF.RefreshData. Button handlers open
 * panels, slide the background with DOTween, or load other scenes through SMF, which Awake
 * registers on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

namespace EvlaVia
{
    public class Main : MonoBehaviour
    {
        private SceneManagerFun SMF;
        public List<GameObject> KaiguanList;

        /// <summary>
        /// BGScroll gets its content swapped in OnEnable, while BGScrollRect is the one whose
        /// horizontal position is set and animated.
        /// </summary>
        public ScrollRect BGScroll;
        /// <summary>
        /// OnEnable uses indexes 0 and 1, so the list needs at least two pages.
        /// </summary>
        public List<RectTransform> BGOBList;
        public ScrollRect BGScrollRect;
        /// <summary>
        /// Objects shown on the home view and hidden when the view slides to another section.
        /// </summary>
        public List<GameObject> MidOBList;

        #region UI
        public Text TTime, TMPName, TLevel, TTongqian, TYinpiao, TYuanbao, TRenXingdong;
        public GameObject NextHuiheOB;
        public GameObject NowanNextOB, WanfaOB, ZZPaihang;
        public GameObject YingxiongpOB, JianghulOB;
        public GameObject QiriQiandaoOB;
        public GameObject PaihangOB, SettingOB;
        public GameObject InfoMenpaiOB, InfoSkillOB, InfoCangkuOB;
        public GameObject ZhuxianOB, MeiriOB;
        public GameObject BangzhuOB, MPSLOB, MPSLShowOB;
        public GameObject BaixiaoshengOB;
        public OnJinqMBXuanfu OnJinqMBXuanfu;
        public GameObject ZhuanshiOB;
        #endregion

        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            // Registers this instance on SMF, which the handlers below use throughout.
            SMF.Main = this;
        }

        // Use this for initialization
        void Start()
        {
            // Each SCZhuxianD call opens and closes its own SQLite helper. The order of these adds
            // sets the order of the list.
            LinS.ZhuxianList.Add(SCZhuxianD("ZXjlsfh"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXdljhzle"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXjzdnlf"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXwwsstl"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXfzzsj"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXllgcmncy"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXcygyzy"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXxsssfe"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXkljxwj"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXczzmrdh"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXjzxdlz"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXylzyxdh"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXxzmqwd"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXqmm"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXssjmzzc"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXcygdz"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXshydz"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXyxddz"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXjqydz"));
            LinS.ZhuxianList.Add(SCZhuxianD("ZXfpgz"));
        }

        private void OnEnable()
        {
            // Same music choice as the challenge screen: about 40% BG2, 30% BG3 and 30% BG4, and
            // only when none of them is already playing.
            if (!AudioController.IsPlaying("BG2") && !AudioController.IsPlaying("BG3") && !AudioController.IsPlaying("BG4"))
            {
                float randomR = UnityEngine.Random.Range(0, 100f);
                if (randomR <= 40f)
                {
                    AudioController.PlayMusic("BG2");
                }
                else if (randomR <= 70f)
                {
                    AudioController.PlayMusic("BG3");
                }
                else
                {
                    AudioController.PlayMusic("BG4");
                }
            }
            SMF.StartBGXunhuan();
            // A value of 99 turns the guide display off and any other step turns it on. Step 1
            // just after entering overrides this: the guide is hidden and the NewBie1 dialogue
            // starts instead.
            if (LinS.NewbieI != 99)
            {
                SMF.ShowNewbieZY(true);
            }
            else
            {
                SMF.ShowNewbieZY(false);
            }
            if (LinS.NewbieI == 1 && LinS.IsJustEnterBG)
            {
                SMF.ShowNewbieZY(false);
                SMF.StartDuihua("NewBie1", "None", "None", "None");
            }
            // All pages are hidden first so exactly one stays active. The first enable after entry
            // always shows page 0 and clears IsJustEnterBG. Later enables roll an integer from 0
            // to 99: 0–60 (61 values) shows page 0 and 61–99 shows page 1.
            foreach (RectTransform BGRect in BGOBList)
            {
                BGRect.gameObject.SetActive(false);
            }
            if (LinS.IsJustEnterBG)
            {
                BGOBList[0].gameObject.SetActive(true);
                BGScroll.content = BGOBList[0];
                LinS.IsJustEnterBG = false;
            }
            else
            {
                int randomI = 0;
                int suiji = UnityEngine.Random.Range(0, 100);
                if (suiji <= 60)
                {
                    randomI = 0;
                }
                else
                {
                    randomI = 1;
                }
                BGOBList[randomI].gameObject.SetActive(true);
                BGScroll.content = BGOBList[randomI];
            }
            // Sub-panels are reset to closed on each enable.
            WanfaOB.SetActive(false);
            MPSLOB.SetActive(false);
            MPSLShowOB.SetActive(false);
            OnJinqMBXuanfu.RefreshMe();
            ZInit();


            // A float roll below 20 starts a sync in about 20% of enables.
            if (UnityEngine.Random.Range(0, 100f) < 20f)
            {
                StartCoroutine(IETongbuData());
            }

            // Step 15 completes when every building except Cangjing and Cangku is at level 3 or
            // higher and MenpaiLevel is at least 3. For example, with all levels at 3 except
            // Cangku at 1, the step completes. With an empty dictionary only the MenpaiLevel test
            // applies.
            if (LinS.NewbieI == 15)
            {
                bool bIsOver = true;
                foreach (KeyValuePair<EnumJianzhu, int> keyValuePair in LinS.JianzhuLevelDic)
                {
                    if (keyValuePair.Key == EnumJianzhu.Cangjing || keyValuePair.Key == EnumJianzhu.Cangku)
                    {
                        continue;
                    }
                    else
                    {
                        if (keyValuePair.Value < 3) bIsOver = false;
                    }
                }
                if (bIsOver && LinS.MenpaiLevel >= 3)
                {
                    SMF.WanchengNewbie(15);
                }
            }
            // OnTishiUI may be unset, so JCPaoma is called only when it exists.
            if (SMF.OnTishiUI != null)
            {
                SMF.OnTishiUI.JCPaoma();
            }
        }

        private IEnumerator IETongbuData()
        {
            // Waiting one frame moves the send out of OnEnable.
            yield return null;
            Net.Instance.Send(1056, OnMainTongbuCB);
        }

        private void OnMainTongbuCB(ActionResult actionResult)
        {
            // Only Success is handled; null results and other codes leave LinS unchanged.
            if (actionResult != null)
            {
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
                {
                    string returnS = actionResult.Get<string>("ResultS");
                    // ResultS is unpacked with ZipHelper.JieyaS and then parsed as JSON; each
                    // (int) cast below expects an integer field.
                    string jieyaS = ZipHelper.JieyaS(returnS);
                    JsonData jd = ZDataHelper.ZToObj(jieyaS);
                    LinS.MenpaiEXP = (int)jd["MenpaiEXP"];
                    LinS.MenpaiLevel = ZFun.GO.GetMenpaiLevel();
                    LinS.Tongqian = (int)jd["Tongqian"];
                    LinS.Yinpiao = (int)jd["Yinpiao"];
                    LinS.Yuanbao = (int)jd["Yuanbao"];
                    LinS.Yingxiongling = (int)jd["Yingxiongling"];
                    LinS.Yueli = (int)jd["Yueli"];
                    LinS.Lingjing = (int)jd["Lingjing"];
                    LinS.MenpaiShane = (int)jd["MenpaiShane"];
                    LinS.Yanjiudian = (int)jd["Yanjiudian"];
                    LinS.Tiekuang = (int)jd["Tiekuang"];
                    LinS.Pige = (int)jd["Pige"];
                    LinS.Zhuanshi = (int)jd["Zhuanshi"];
                    // Position i in HaoganS becomes key (EnumNPCMenpai)i. Empty pieces are skipped
                    // but still use up an index, so "5||8" gives key 0 = 5 and key 2 = 8. Clearing
                    // first matters because Dictionary.Add throws on a key it already holds.
                    string[] haoganArrS = jd["HaoganS"].ToString().Split('|');
                    LinS.HaoganDic.Clear();
                    for (int i = 0; i < haoganArrS.Length; i++)
                    {
                        if (haoganArrS[i].Length > 0)
                        {
                            LinS.HaoganDic.Add((EnumNPCMenpai)i, int.Parse(haoganArrS[i]));
                        }
                    }
                    LinS.DWFen = (int)jd["DWFen"];
                    LinS.TZCishu = (int)jd["TZCount"];

                    // Same positional rule for building levels: piece i maps to (EnumJianzhu)i.
                    string[] jianzhuLevelARR = jd["JianzhuLevelS"].ToString().Split('|');
                    LinS.JianzhuLevelDic.Clear();
                    for (int i = 0; i < jianzhuLevelARR.Length; i++)
                    {
                        if (jianzhuLevelARR[i].Length > 0)
                        {
                            LinS.JianzhuLevelDic.Add((EnumJianzhu)i, int.Parse(jianzhuLevelARR[i]));
                        }
                    }
                    // The haoganArrS variable is reused here. Tequan values are kept as a plain
                    // list, so their positions are not kept.
                    haoganArrS = jd["TequanS"].ToString().Split('|');
                    LinS.TequanList.Clear();
                    foreach (string tequanS in haoganArrS)
                    {
                        if (tequanS.Length > 0)
                        {
                            LinS.TequanList.Add(int.Parse(tequanS));
                        }
                    }
                    RenFun.PlayerD.EXP = (int)jd["ZhujueEXP"];
                    // The level is the truncated square root of EXP/50. For example, EXP 5000
                    // gives 100 and level 10, while EXP 4999 gives 99.98, a root of about 9.999,
                    // and level 9.
                    RenFun.PlayerD.Level = (int)Math.Pow(RenFun.PlayerD.EXP / 50f, 0.5f);
                    // Runs after every field is stored, so the refresh sees the complete synced
                    // state.
                    SMF.RefreshData();
                }
            }
        }
        /// <summary>
        /// 查表得出类型为章节
        /// </summary>
        private ZhuxianD SCZhuxianD(string CoZKey)
        {
            // Builds one entry by reading each column of the Zhuxian table for CoZKey. The JLRen
            // and JLSkill columns fill the JHRen and JHSkill fields.
            ZhuxianD zhuxianD = new ZhuxianD();
            SQLiteHelper sh = new SQLiteHelper();
            zhuxianD.ZKey = CoZKey;
            zhuxianD.Name = sh.QueryString("Zhuxian", "Name", CoZKey);
            zhuxianD.Huihe = sh.QueryInt("Zhuxian", "Huihe", CoZKey);
            zhuxianD.Didian = sh.QueryString("Zhuxian", "Didian", CoZKey);
            zhuxianD.JHRenName = sh.QueryString("Zhuxian", "JLRenName", CoZKey);
            zhuxianD.JHRenCount = sh.QueryInt("Zhuxian", "JLRenCount", CoZKey);
            zhuxianD.JHSkillName = sh.QueryString("Zhuxian", "JLSkillName", CoZKey);
            zhuxianD.JHSkillCount = sh.QueryInt("Zhuxian", "JLSkillCount", CoZKey);
            zhuxianD.NeedLevel = sh.QueryInt("Zhuxian", "NeedLevel", CoZKey);
            sh.SQLiteClose();
            return zhuxianD;
        }

        /// <summary>
        /// Shows or hides every object in KaiguanList together.
        /// </summary>
        public void Kaiguan(bool CoIsKai)
        {
            for (int i = 0; i < KaiguanList.Count; i++)
            {
                KaiguanList[i].SetActive(CoIsKai);
            }
        }

        public void ZInit()
        {
            TTime.text = ZFun.GO.GetJianghuTime();
            TMPName.text = LinS.MenpaiName;
            TLevel.text = LinS.MenpaiLevel.ToString();
            TTongqian.text = LinS.Tongqian.ToString();
            TYinpiao.text = LinS.Yinpiao.ToString();
            TYuanbao.text = LinS.Yuanbao.ToString();
            // Shows the number of members who have acted over the number of disciples plus one.
            // For example, 2 actions with 4 disciples reads "2/5".
            TRenXingdong.text = LinS.HaveXingdongL.Count + "/" + (LinS.DiziList.Count + 1);
            foreach (GameObject MidOB in MidOBList)
            {
                MidOB.SetActive(true);
            }
            // Jumps to 0.65 at once; BtnFanhuiShouye animates back to the same position.
            BGScrollRect.horizontalNormalizedPosition = 0.65f;
        }

        public void BtnFanhuiShouye()
        {
            AudioController.Play("Button2");
            WanfaOB.SetActive(false);
            foreach (GameObject MidOB in MidOBList)
            {
                MidOB.SetActive(true);
            }
            BGScrollRect.DOHorizontalNormalizedPos(0.65f, 1);
        }

        /// <summary>
        /// Like ZInit, but it leaves the name, the middle objects and the scroll position alone,
        /// and it refreshes OnJinqMBXuanfu.
        /// </summary>
        public void UIRefresh()
        {
            TTime.text = ZFun.GO.GetJianghuTime();
            TLevel.text = LinS.MenpaiLevel.ToString();
            TTongqian.text = LinS.Tongqian.ToString();
            TYinpiao.text = LinS.Yinpiao.ToString();
            TYuanbao.text = LinS.Yuanbao.ToString();
            TRenXingdong.text = LinS.HaveXingdongL.Count + "/" + (LinS.DiziList.Count + 1);

            OnJinqMBXuanfu.RefreshMe();
        }

        public void BtnNextHuihe()
        {
            AudioController.Play("Button1");
            // The daily cap of 30 is checked first. If not everyone has acted, a confirmation
            // panel appears; otherwise the next-round panel opens directly. For example, 3 actions
            // with 4 disciples needs 5, so the confirmation panel shows.
            if (LinS.MeiriHuihe >= 30)
            {
                SMF.ShowTishi("今日回合数已达上限30次", EnumTishiType.Xitong);
                return;
            }
            if (LinS.HaveXingdongL.Count < LinS.DiziList.Count + 1)
            {
                NowanNextOB.SetActive(true);
                return;
            }
            NextHuiheOB.SetActive(true);

        }

        /// <summary>
        /// Confirms from the warning and opens the same panel that BtnNextHuihe opens when everyone
        /// has acted.
        /// </summary>
        public void NowanConfirm()
        {
            AudioController.Play("Button2");
            NowanNextOB.SetActive(false);
            NextHuiheOB.SetActive(true);
        }

        public void NowanFanhui()
        {
            AudioController.Play("Button1");
            NowanNextOB.SetActive(false);
        }

        /// <summary>
        /// Hides the home objects, slides to 0.35 over one second and shows WanfaOB with ZZPaihang
        /// closed.
        /// </summary>
        public void BtnEnterWFDQ()
        {
            AudioController.Play("Button2");
            foreach (GameObject MidOB in MidOBList)
            {
                MidOB.SetActive(false);
            }
            BGScrollRect.DOHorizontalNormalizedPos(0.35f, 1);
            WanfaOB.SetActive(true);
            ZZPaihang.SetActive(false);
        }

        /// <summary>
        /// Slides to the far right over 1.2 seconds and opens no panel.
        /// </summary>
        public void BtnEenterZhuanji()
        {
            AudioController.Play("Button2");
            foreach (GameObject MidOB in MidOBList)
            {
                MidOB.SetActive(false);
            }
            BGScrollRect.DOHorizontalNormalizedPos(1.0f, 1.2f);
        }

        public void MBDizi()
        {
            AudioController.Play("Button2");
            SMF.MainDiziOB.SetActive(true);
        }

        public void MBYingxiongp()
        {
            AudioController.Play("Button2");
            YingxiongpOB.SetActive(true);
        }

        public void MBJianghul()
        {
            AudioController.Play("Button2");
            // MBJianghul opens only from newbie step 22 onward.
            if (LinS.NewbieI < 22)
            {
                SMF.ShowTishi("新手指引第22步开启", EnumTishiType.Xitong);
                return;
            }
            JianghulOB.SetActive(true);
        }

        public void MBQiriQiandao()
        {
            AudioController.Play("Button2");
            QiriQiandaoOB.SetActive(true);
        }

        public void MBPaihang()
        {
            AudioController.Play("Button2");
            PaihangOB.SetActive(true);
        }

        public void MBSetting()
        {
            AudioController.Play("Button2");
            SettingOB.SetActive(true);
        }

        public void MBInfoMenpai()
        {
            AudioController.Play("Button2");
            InfoMenpaiOB.SetActive(true);
        }

        public void MBInfoDizi()
        {
            AudioController.Play("Button2");
            SMF.MainDiziOB.SetActive(true);
        }

        public void MBInfoSkill()
        {
            AudioController.Play("Button2");
            InfoSkillOB.SetActive(true);
        }

        public void MBInfoCangku()
        {
            AudioController.Play("Button2");
            InfoCangkuOB.SetActive(true);
            // Paired with BtnCloseMBCangku, which hides the panel and calls ShowWupin(false).
            SMF.ShowWupin(true);
        }

        public void BtnCloseMBCangku()
        {
            AudioController.Play("Button2");
            InfoCangkuOB.SetActive(false);
            SMF.ShowWupin(false);
        }

        public void MBBuzhen()
        {
            AudioController.Play("Button2");
            SMF.MainDiziOB.SetActive(true);
            // Opens the same disciple panel as MBDizi, then calls TGDizi(1) on it.
            SMF.OnAllDizi.TGDizi(1);
        }

        public void MBZhuxian()
        {
            AudioController.Play("Button2");
            ZhuxianOB.SetActive(true);
        }

        public void MBMeiri()
        {
            AudioController.Play("Button2");
            MeiriOB.SetActive(true);
        }

        public void MBBangzhu()
        {
            AudioController.Play("Button2");
            BangzhuOB.SetActive(true);
        }

        public void MBMPSL()
        {
            AudioController.Play("Button2");
            MPSLOB.SetActive(true);
        }

        public void MBBaixiaosheng()
        {
            AudioController.Play("Button2");
            BaixiaoshengOB.SetActive(true);
        }

        public void MBZhuanshi()
        {
            AudioController.Play("Button2");
            ZhuanshiOB.SetActive(true);
        }

        /// <summary>
        /// BtnZongmen, BtnJianghu and BtnLunjian each leave the hub by loading a scene through SMF.
        /// </summary>
        public void BtnZongmen()
        {
            AudioController.Play("Button1");
            SMF.LoadScene("Menpai");
        }

        public void BtnJianghu()
        {
            AudioController.Play("Button1");
            SMF.LoadScene("Jianghu");
        }

        public void BtnLunjian()
        {
            AudioController.Play("Button1");
            SMF.LoadScene("Lunjian");
        }
    }
}
