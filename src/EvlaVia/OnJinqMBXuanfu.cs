/*
 * Shows the player's current near-term goal as a title and a completion slider, with a detail
 * panel that can be opened over it. RefreshMe hides the detail panel and starts a coroutine that
 * sends request 1053 one frame later. The callback stores the goal and its completion in the
 * shared LinS state and then sets the title and slider. BtnXiangxi later reads that same
 * LinS.JQMubiao to pick a detail page, so it shows whatever the last successful reply stored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

namespace EvlaVia
{
    /// <summary>
    /// 近期目标悬浮窗
    /// </summary>
    public class OnJinqMBXuanfu : MonoBehaviour
    {
        SceneManagerFun SMF;
        public Text MBTitle;//近期目标标题
        public Slider MBSlider;//近期目标完成度

        public GameObject JutiOB;
        public List<GameObject> JutiList;

        void Awake()
        {
            // Needs an object named exactly "SceneManagerFun" with that component; the callback
            // uses it for scene loads and prompts.
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        public void RefreshMe()
        {
            JutiOB.SetActive(false);
            StartCoroutine(GetWanchengdu());
        }
        /// <summary>
        /// 查看当前近期目标的详细信息
        /// </summary>
        public void BtnXiangxi()
        {
            AudioController.Play("Button2");
            JutiOB.SetActive(true);
            foreach (var OB in JutiList)
            {
                OB.SetActive(false);
            }
            // The goal enum's integer value is used directly as an index, so JutiList must follow
            // the enum's numbering. Every page was hidden above, so only this one stays visible.
            JutiList[(int)LinS.JQMubiao].SetActive(true);
        }
        /// <summary>
        /// 关闭近期目标的详细信息界面
        /// </summary>
        public void BtnCloseXiangxi()
        {
            AudioController.Play("Button1");
            JutiOB.SetActive(false);
        }
        /// <summary>
        /// 获取近期目标的完成度，和当前近期目标，和近期目标的名称
        /// </summary>
        /// <returns></returns>
        IEnumerator GetWanchengdu()
        {
            // Waits one frame, so the request goes out on the frame after RefreshMe is called.
            yield return null;
            Net.Instance.Send(1053, OnGetDataCB, null, true);
        }
        private void OnGetDataCB(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                // SFanhui is the server status code. Not logged in or a repeated login returns to
                // the login scene, and the other failure codes only show a prompt. A null result
                // or an unlisted code changes nothing.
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
                    LinS.JQMubiao = (EnumMubiao)actionResult.Get<int>("MubiaoI");
                    LinS.JQWanchengdu = actionResult.Get<int>("MubiaoWancheng");

                    // A goal value outside these five cases keeps the previous title text.
                    switch (LinS.JQMubiao)
                    {
                        case EnumMubiao.Jichu:
                            MBTitle.text = "囤积物资，发展宗门";
                            break;
                        case EnumMubiao.Dizi:
                            MBTitle.text = "弟子成长，增长战力";
                            break;
                        case EnumMubiao.Biwu:
                            MBTitle.text = "玩家比武，风云论剑";
                            break;
                        case EnumMubiao.Jianghu:
                            MBTitle.text = "门派交互，立足江湖";
                            break;
                        case EnumMubiao.Shoucang:
                            MBTitle.text = "英雄秘籍，偏爱收藏";
                            break;
                    }
                    // The integer completion is assigned as is, so the slider's range set in the
                    // editor decides how full it looks.
                    MBSlider.value = LinS.JQWanchengdu;
                }
            }
        }
    }
}
