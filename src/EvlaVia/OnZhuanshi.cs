/*
 * Handles the rebirth panel. ZInit shows the current sect and leader levels against the required
 * level. BtnEenterZS checks the cap and both levels before revealing the confirm object.
 * BtnZhuanshi then sends request 1058 with the value last chosen through ChanggeXishu. On success
 * the callback opens a typewriter display and resets the player's progress and skills from the
 * reply, and GetZSShowOK closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnZhuanshi : MonoBehaviour
    {
        SceneManagerFun SMF;
        public Text TNowMenpaiL;
        public Text TNeedMenpaiL;
        public Text TNowZhangmenL;
        public Text TNeedZhangmenL;

        public GameObject QuedingOB;
        /// <summary>
        /// The value sent as NewXishu. OnEnable does not reset it, so a choice from an earlier
        /// opening carries over.
        /// </summary>
        int _chooseXS = 0;

        public GameObject ZhuanshiShowOB;
        public TypewriterEffect ZhuanSShowT;


        #region Base Method
        private void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        private void OnEnable()
        {
            QuedingOB.SetActive(false);
            ZhuanshiShowOB.SetActive(false);
            ZInit();
        }
        #endregion

        #region Button
        public void BtnCloseMe()
        {
            AudioController.Play("Button1");
            gameObject.SetActive(false);
        }
        #endregion

        #region UI
        void ZInit()
        {
            TNowMenpaiL.text = LinS.MenpaiLevel.ToString();
            // Both requirements are 60 plus 8 per completed rebirth: 0 rebirths need 60, 2 need
            // 76, and 4 need 92.
            TNeedMenpaiL.text = "/" + (60 + LinS.Zhuanshi * 8).ToString();
            TNowZhangmenL.text = RenFun.PlayerD.Level.ToString();
            TNeedZhangmenL.text = "/" + (60 + LinS.Zhuanshi * 8).ToString();
        }

        public void BtnEenterZS()
        {
            AudioController.Play("Button1");
            // Five rebirths is the maximum, so the last allowed attempt needs level 92.
            if (LinS.Zhuanshi >= 5)
            {
                SMF.ShowTishi("转世最高五转",EnumTishiType.Xitong);
                return;
            }
            if (LinS.MenpaiLevel < 60 + LinS.Zhuanshi * 8)
            {
                SMF.ShowTishi("门派声望等级不足", EnumTishiType.Xitong);
                return;
            }
            if (RenFun.PlayerD.Level < 60 + LinS.Zhuanshi * 8)
            {
                SMF.ShowTishi("掌门实战等级不足", EnumTishiType.Xitong);
                return;
            }
            // BtnZhuanshi does not repeat these checks.
            QuedingOB.SetActive(true);
        }

        public void ChanggeXishu(int CoI)
        {
            AudioController.Play("Button2");
            _chooseXS = CoI;
        }

        public void BtnZhuanshi()
        {
            AudioController.Play("Button1");
            ActionParam Info = new ActionParam();
            Info["NewXishu"] = _chooseXS;
            Net.Instance.Send(1058, OnZhuanshiCB, Info);
        }
        void OnZhuanshiCB(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
                {
                    SMF.LoadScene("Denglu");
                    return;
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
                {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                    return;
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
                {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                    return;
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
                {
                    ZhuanshiShowOB.SetActive(true);
                    ZhuanSShowT.ZInit();

                    // Local state is overwritten from the reply before RefreshData runs, so the
                    // refresh sees the new rebirth count, sect EXP and main Xishu.
                    LinS.Zhuanshi = actionResult.Get<int>("ZhuanshiI");
                    LinS.MenpaiEXP = actionResult.Get<int>("MenpaiEXP");
                    // Player EXP restarts at 1. The five equipped slots get fresh SkillD objects,
                    // and the learned list is cleared.
                    RenFun.PlayerD.EXP = 1;
                    RenFun.PlayerD.XishuType = (EnumXishuType)actionResult.Get<int>("MainXishu");

                    RenFun.PlayerD.ZBKongshou = new SkillD();
                    RenFun.PlayerD.ZBNeigong = new SkillD();
                    RenFun.PlayerD.ZBQinggong = new SkillD();
                    RenFun.PlayerD.ZBTeji = new SkillD();
                    RenFun.PlayerD.ZBWuqi = new SkillD();
                    RenFun.PlayerD.SkillList.Clear();

                    SMF.RefreshData();
                }
            }
        }

        public void GetZSShowOK()
        {
            AudioController.Play("LevelUp");
            gameObject.SetActive(false);
            // The literal None is passed as the second line.
            SMF.ShowDaTishi("转世完成", "None");
        }


        public void BtnFangqi()
        {
            AudioController.Play("Button1");
            QuedingOB.SetActive(false);
        }
        #endregion
    }
}
