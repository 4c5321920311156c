/*
 * Daily activity window. Each task's count from LinS.MeiriI fills a slider and a text, and a
 * weighted total decides which of three reward tiers can be claimed. ZInit recomputes the total
 * and the button states from LinS.MeiriI and LinS.MeiriLQ on every enable. BtnLingqu checks
 * locally that the tier is unclaimed and reached, stores the tier in _nowCoI and sends request
 * 1048. OnLingquCB then shows the amounts gained, overwrites the player's resources in LinS and
 * marks the tier claimed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnMeiri : MonoBehaviour
    {
        SceneManagerFun SMF;
        /// <summary>
        /// Uses the same index as LinS.MeiriI, so SliderList and TCountList need at least as many
        /// entries as MeiriI has.
        /// </summary>
        public List<Slider> SliderList;
        public List<Text> TCountList;
        int _zongI = 0;

        public Slider ZongSlider;
        public Text ZongText;
        public Text TBtn1, TBtn2, TBtn3;
        public Button DownBtn1, DownBtn2, DownBtn3;

        /// <summary>
        /// Holds the requested tier until the callback runs, because the callback only receives the
        /// server result. -1 means no claim has been sent yet.
        /// </summary>
        int _nowCoI = -1;

        public ParticleSystem ChenggongFTX;

        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();  
        }
        private void OnEnable()
        {
            ZInit();
        }
        private void ZInit()
        {
            _zongI = 0;
            for (int i = 0; i < LinS.MeiriI.Count; i++)
            {
                SliderList[i].value = LinS.MeiriI[i];
                TCountList[i].text = LinS.MeiriI[i] + "";
                // Five task types count double toward the total. For example, 3 Boss runs plus 4
                // of an ordinary task give 3*2 + 4 = 10.
                if (i == (int)EnumMeiriT.Songli || i == (int)EnumMeiriT.Boss || i == (int)EnumMeiriT.Chongxue || i == (int)EnumMeiriT.Lunjian || i == (int)EnumMeiriT.Qianghua)
                {
                    _zongI += LinS.MeiriI[i] * 2;
                }
                else
                {
                    _zongI += LinS.MeiriI[i];
                }
            }
            ZongSlider.value = _zongI;
            ZongText.text = _zongI + "";
            // MeiriLQ holds one flag per tier, where 1 means that tier was already claimed today.
            if (LinS.MeiriLQ[0] == 1)
            {
                TBtn1.text = "今日已领取";
                DownBtn1.interactable = false;
            }
            else
            {
                DownBtn1.interactable = true;
            }
            if (LinS.MeiriLQ[1] == 1)
            {
                TBtn2.text = "今日已领取";
                DownBtn2.interactable = false;
            }
            else
            {
                DownBtn2.interactable = true;
            }
            if (LinS.MeiriLQ[2] == 1)
            {
                TBtn3.text = "今日已领取";
                DownBtn3.interactable = false;
            }
            else
            {
                DownBtn3.interactable = true;
            }
        }
        /// <summary>
        /// 关闭每日活动窗口
        /// </summary>
        public void BtnCloseMe()
        {
            AudioController.Play("Button1");
            gameObject.SetActive(false);
        }
        /// <summary>
        /// 领取每日活跃度奖励
        /// </summary>
        /// <param name="CoI">0，1，2</param>
        public void BtnLingqu(int CoI)
        {
            AudioController.Play("Button2");

            // A tier already claimed is refused here before any request, and its button is
            // disabled in case it was still clickable.
            if(CoI == 0 && LinS.MeiriLQ[0] == 1)
            {
                TBtn1.text = "今日已领取";
                DownBtn1.interactable = false;
                return;
            }
            if (CoI == 1 && LinS.MeiriLQ[1] == 1)
            {
                TBtn2.text = "今日已领取";
                DownBtn2.interactable = false;
                return;
            }
            if (CoI == 2 && LinS.MeiriLQ[2] == 1)
            {
                TBtn3.text = "今日已领取";
                DownBtn3.interactable = false;
                return;
            }
            // Computes the same weighting as ZInit, but from LinS.MeiriI as it stands at the
            // moment of the click.
            int Huoyue = 0;
            for (int i = 0; i < LinS.MeiriI.Count; i++)
            {
                if (i == (int)EnumMeiriT.Songli || i == (int)EnumMeiriT.Boss || i == (int)EnumMeiriT.Chongxue || i == (int)EnumMeiriT.Lunjian || i == (int)EnumMeiriT.Qianghua)
                {
                    Huoyue += LinS.MeiriI[i] * 2;
                }
                else
                {
                    Huoyue += LinS.MeiriI[i];
                }
            }
            // Tier 0 needs 40, tier 1 needs 90 and tier 2 needs 160. A total of 95 lets tiers 0
            // and 1 through but shows the shortfall prompt for tier 2.
            if(CoI == 0 && Huoyue < 40 || (CoI == 1 && Huoyue < 90) || (CoI == 2 && Huoyue < 160))
            {
                SMF.ShowTishi("尚未获得足够活跃度", EnumTishiType.Xitong);
                return;
            }

            ActionParam param = new ActionParam();
            param["CoI"] = CoI;
            _nowCoI = CoI;
            // The server grants the reward, and nothing local changes until OnLingquCB reports
            // success.
            Net.Instance.Send(1048, OnLingquCB, param, true);
        }
        private void OnLingquCB(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                // Not logged in or a repeated login returns to the login scene, and the other
                // failure codes only show a prompt. A null result leaves the tier unclaimed
                // locally.
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin)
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
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
                {
                    ChenggongFTX.Play();
                    AudioController.Play("Chenggong2");

                    // The differences are taken before LinS is overwritten below, so they show
                    // what this claim added. A server Yinpiao of 1500 against a local 1000 is
                    // shown as 500.
                    int YinpiaoCha = actionResult.Get<int>("Yinpiao") - LinS.Yinpiao;
                    int MenpaiEXPCha = actionResult.Get<int>("MenpaiEXP") - LinS.MenpaiEXP;
                    int YanjiudianCha = actionResult.Get<int>("Yanjiudian") - LinS.Yanjiudian;
                    int YueliCha = actionResult.Get<int>("Yueli") - LinS.Yueli;
                    SMF.ShowTishi("领取银票" + YinpiaoCha + " 声望" + MenpaiEXPCha + " 研究点" + YanjiudianCha + " 阅历" + YueliCha, EnumTishiType.Zhongyao);

                    LinS.Yinpiao = actionResult.Get<int>("Yinpiao");
                    LinS.MenpaiEXP = actionResult.Get<int>("MenpaiEXP");
                    LinS.Yanjiudian = actionResult.Get<int>("Yanjiudian"); 
                    LinS.Yueli = actionResult.Get<int>("Yueli");
                    // Runs after the new values are stored, so the refreshed displays show the
                    // rewarded amounts.
                    SMF.RefreshData();
                    switch (_nowCoI)
                    {
                        case 0:
                            TBtn1.text = "今日已领取";
                            DownBtn1.interactable = false;
                            break;
                        case 1:
                            TBtn2.text = "今日已领取";
                            DownBtn2.interactable = false;
                            break;
                        case 2:
                            TBtn3.text = "今日已领取";
                            DownBtn3.interactable = false;
                            break;
                    }
                    // Uses the tier saved by the last BtnLingqu call. Later ZInit and BtnLingqu
                    // calls then treat this tier as taken without asking the server.
                    LinS.MeiriLQ[_nowCoI] = 1;
                }
            }
        }
    }
}
