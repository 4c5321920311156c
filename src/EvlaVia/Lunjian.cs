/*
 * Drives the ranked-challenge screen. On enable it starts one of three background tracks if none
 * is already playing, and it fills the rank score, rank name, icon and attempt counter from LinS.
 * The match button checks the newbie-step gate and the daily limit before sending request 1054.
 * The reply handler builds LinS.FightInfo from the player's side and the opponent data parsed from
 * a '|'-separated string, stores the server's attempt count, and starts a three-second countdown
 * that ends in SMF.EnterFight. Awake registers the component on SMF, and the button and reply
 * handlers rely on that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class Lunjian : MonoBehaviour
    {
        private SceneManagerFun SMF;
        public List<GameObject> KaiguanList;

        public Transform TZParentTS;
        public GameObject TempTZListOne;

        public Text TDWFen, TDuanwei, TCishu;
        public Image DWIcon;

        public GameObject DaojishiOB;
        public Text TMenpai, TZhangmen, TDaojishi;
        /// <summary>
        /// Countdown value shown in TDaojishi; ShowDaojishi resets it to 3 and IEDaojishi lowers it
        /// by one each second.
        /// </summary>
        private int _daojishiI = 3;

        // Use this for initialization
        void Awake()
        {
            // Finds the scene object by name and registers this instance on it, so SMF can reach
            // this screen and the handlers below can call back into SMF.
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            SMF.Lunjian = this;
        }

        private void OnEnable()
        {
            // Music starts only when none of BG2, BG3 or BG4 is playing, so re-enabling the screen
            // does not restart a running track. The roll is in [0, 100]: up to 40 gives BG2 (about
            // 40%), up to 70 gives BG3 (about 30%) and the rest gives BG4. For example, a roll of
            // 55.2 plays BG3.
            if (!AudioController.IsPlaying("BG2") && !AudioController.IsPlaying("BG3") && !AudioController.IsPlaying("BG4"))
            {
                float randomR = Random.Range(0, 100f);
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
            DaojishiOB.SetActive(false);
            ZInit();
        }

        /// <summary>
        /// Shows or hides every object in KaiguanList together; an empty list does nothing.
        /// </summary>
        public void Kaiguan(bool CoIsKai)
        {
            for (int i = 0; i < KaiguanList.Count; i++)
            {
                KaiguanList[i].SetActive(CoIsKai);
            }
        }

        public void BtnMyJHP()
        {
            AudioController.Play("Button2");
            SMF.ShowPlayerInfo(LinS.UserId);
        }

        public void ZInit()
        {
            TDWFen.text = LinS.DWFen.ToString();
            TDuanwei.text = ZFun.GO.GetDuanweiFromFen(LinS.DWFen);
            // The sprite name comes from the score; if Resources has no sprite by that name, Load
            // returns null and the Image falls back to its base sprite.
            DWIcon.overrideSprite = Resources.Load<Sprite>("NpcBanshen/" + ZFun.GO.GetDuanweiIconFromFen(LinS.DWFen));
            // Shows the used attempts over the fixed limit of 10, which is the same limit BtnPipei
            // checks.
            TCishu.text = LinS.TZCishu + " / 10";
        }

        public void UIRefresh()
        {
            // Same four assignments as ZInit; keep the two in step when the display changes.
            TDWFen.text = LinS.DWFen.ToString();
            TDuanwei.text = ZFun.GO.GetDuanweiFromFen(LinS.DWFen);
            DWIcon.overrideSprite = Resources.Load<Sprite>("NpcBanshen/" + ZFun.GO.GetDuanweiIconFromFen(LinS.DWFen));
            TCishu.text = LinS.TZCishu + " / 10";
        }

        public void BtnPipei()
        {
            AudioController.Play("Button1");
            // The newbie-step check runs before the attempt check, and the request is sent only
            // when both pass. For example, TZCishu equal to 10 blocks the request with the second
            // hint.
            if (LinS.NewbieI < 21)
            {
                SMF.ShowTishi("需要新手指引第21步才能参加", EnumTishiType.Xitong);
                return;
            }
            if (LinS.TZCishu >= 10)
            {
                SMF.ShowTishi("今日挑战次数已经耗尽", EnumTishiType.Xitong);
                return;
            }
            // The server reply is handled by OnGetDWDuishouCB.
            Net.Instance.Send(1054, OnGetDWDuishouCB);
        }

        private void OnGetDWDuishouCB(ActionResult actionResult)
        {
            // A null result is ignored. SFanhui is read again in each branch; the literal 2 is
            // checked before Success, and either login code sends the player back to the Denglu
            // scene.
            if (actionResult != null)
            {
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)//异地登录
                {
                    SMF.LoadScene("Denglu");
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
                {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
                {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == 2)
                {
                    SMF.ShowTishi("获取匹配对手失败，阁下已无敌手，目前玩家过少", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
                {
                    // A new FightInfo replaces any previous one. The player goes in first, then
                    // each entry of ChuzhanDiziList in its order.
                    LinS.FightInfo = new FightInfo();
                    LinS.FightInfo.FightType = EnumFightType.LunjianTZ;
                    LinS.FightInfo.PList.Add(RenFun.PlayerD);
                    foreach (RenD diziD in LinS.ChuzhanDiziList)
                    {
                        LinS.FightInfo.PList.Add(diziD);
                    }

                    // Layout of DWListS: index 0 is parsed with int.Parse into TZUserId, indexes 1
                    // and 2 are names, and index 3 onward holds one fighter each. For example,
                    // "7|A|B|x|y|" gives TZUserId 7, names A and B, and two fighters x and y; the
                    // empty piece after the trailing '|' is skipped.
                    string[] DWArr = actionResult.Get<string>("DWListS").Split('|');
                    LinS.FightInfo.TZUserId = int.Parse(DWArr[0]);
                    LinS.FightInfo.TZMenpaiName = DWArr[1];
                    LinS.FightInfo.TZZhujueName = DWArr[2];
                    for (int i = 3; i < DWArr.Length; i++)
                    {
                        if (DWArr[i].Length > 0)
                        {
                            // Only index 3 is built with TZZhujueName and gets its MoxingZKey set
                            // from MXI. If MXI matches no case, the key set by SCLunjianDiFromS
                            // stays.
                            if (i == 3)
                            {
                                RenD zhujueRenD = RenFun.GO.SCLunjianDiFromS(DWArr[i], LinS.FightInfo.TZZhujueName);
                                switch (actionResult.Get<int>("MXI"))//校正主角模型
                                {
                                    case (int)EnumMoxingType.ZNanquan: zhujueRenD.MoxingZKey = "ZJNanquan"; break;
                                    case (int)EnumMoxingType.ZNanjian: zhujueRenD.MoxingZKey = "ZJNanjian"; break;
                                    case (int)EnumMoxingType.ZNandao: zhujueRenD.MoxingZKey = "ZJNandao"; break;
                                    case (int)EnumMoxingType.ZNanqiang: zhujueRenD.MoxingZKey = "ZJNananqi"; break;
                                    case (int)EnumMoxingType.ZNanzhi: zhujueRenD.MoxingZKey = "ZJNanzhi"; break;
                                    case (int)EnumMoxingType.ZVquan: zhujueRenD.MoxingZKey = "ZJNvquan"; break;
                                    case (int)EnumMoxingType.ZVjian: zhujueRenD.MoxingZKey = "ZJNvjian"; break;
                                    case (int)EnumMoxingType.ZVgun: zhujueRenD.MoxingZKey = "ZJNvgun"; break;
                                    case (int)EnumMoxingType.ZVqiang: zhujueRenD.MoxingZKey = "ZJNvanqi"; break;
                                    case (int)EnumMoxingType.ZVzhi: zhujueRenD.MoxingZKey = "ZJNvzhi"; break;
                                }

                                LinS.FightInfo.DList.Add(zhujueRenD);
                            }
                            else
                            {
                                LinS.FightInfo.DList.Add(RenFun.GO.SCLunjianDiFromS(DWArr[i], string.Empty));
                            }
                        }
                    }

                    // The server's TZCount overwrites the local count; the counter text changes
                    // only when ZInit or UIRefresh runs again.
                    LinS.TZCishu = actionResult.Get<int>("TZCount");

                    ShowDaojishi();
                }
            }
        }


        private void ShowDaojishi()
        {
            // Shows the panel with the opponent's names, resets the count to 3 and starts the
            // first tick.
            DaojishiOB.SetActive(true);
            TMenpai.text = LinS.FightInfo.TZMenpaiName;
            TZhangmen.text = LinS.FightInfo.TZZhujueName;
            _daojishiI = 3;
            TDaojishi.text = _daojishiI.ToString();
            StartCoroutine(IEDaojishi());
        }
        /// <summary>
        /// Each run waits one second, lowers the count and shows it, then either finishes or starts
        /// a new run. Trace: 3, then 2 after one second, 1 after two seconds, and 0 after three,
        /// which hides the panel and enters the fight.
        /// </summary>
        private IEnumerator IEDaojishi()
        {
            yield return new WaitForSeconds(1);
            _daojishiI--;
            TDaojishi.text = _daojishiI.ToString();
            if (_daojishiI <= 0)
            {
                DaojishiOB.SetActive(false);
                SMF.EnterFight();
            }
            else
            {
                StartCoroutine(IEDaojishi());
            }
        }
    }
}
