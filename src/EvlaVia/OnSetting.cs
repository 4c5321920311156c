/*
 * Runs a settings panel. On enable it loads the stored "Dbdzm1YL" value into YLSlider, defaulting
 * to 0.7, and shows LinS.Passport and LinS.Password. Slider changes set the global audio volume
 * and store it, and they restart background music when the level rises from below 0.1.
 * BtnXiugaiMima sends the MimaIPF text as request 1044, and OnXiugaiMimaCB turns the returned
 * "SFanhui" code into a scene change, a notice or, on success, updated labels and stored values.
 */
using UnityEngine;
using UnityEngine.UI;
using DuloGames.UI;

namespace EvlaVia
{
    public class OnSetting : MonoBehaviour
    {
        SceneManagerFun SMF;

        public Slider YLSlider;
        public UISwitchSelect UI3DSwitch;
        public Text TNowZhanghao;
        public Text TNowMima;
        public GameObject GanxieOB;
        public InputField MimaIPF;

        private void Awake()
        {
            // The SceneManagerFun object must exist and be active when Awake runs, or every later
            // SMF call fails.
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        private void OnEnable()
        {
            if (PlayerPrefs.HasKey("Dbdzm1YL"))
            {
                YLSlider.value = PlayerPrefs.GetFloat("Dbdzm1YL");
            }
            else
            {
                YLSlider.value = 0.7f;
            }

            TNowZhanghao.text = LinS.Passport;
            TNowMima.text = LinS.Password;

            GanxieOB.SetActive(false);

        }

        public void BtnCloseMe()
        {
            AudioController.Play("Button2");
            gameObject.SetActive(false);
        }

        public void YLSliderChange()
        {
            // The stored value is read before it is overwritten below, so isJingyin describes the
            // level before this change.
            bool isJingyin = false;
            if (PlayerPrefs.HasKey("Dbdzm1YL") && PlayerPrefs.GetFloat("Dbdzm1YL") < 0.1f)
            {
                isJingyin = true;
            }

            AudioController.SetGlobalVolume(YLSlider.value);
            PlayerPrefs.SetFloat("Dbdzm1YL", YLSlider.value);

            // Music restarts only when the level crosses upward past 0.1. For example, a stored
            // 0.05 followed by a slider value of 0.3 picks a track, while 0.3 followed by 0.5 does
            // not.
            if (isJingyin && YLSlider.value >= 0.1f)
            {
                // The draw gives BG2 about 40%, BG3 about 30% and BG4 about 30%. For example, 55
                // fails the first test and passes the second, so BG3 plays.
                float Suiji = UnityEngine.Random.Range(0f, 100f);
                if (Suiji <= 40)
                {
                    AudioController.PlayMusic("BG2", 1, 0, 0);
                }
                else if (Suiji <= 70)
                {
                    AudioController.PlayMusic("BG3", 1, 0, 0);
                }
                else
                {
                    AudioController.PlayMusic("BG4", 1, 0, 0);
                }
            }
        }

        public void BtnOpenGanxie()
        {
            AudioController.Play("Button2");
            GanxieOB.SetActive(true);
        }

        public void BtnCloseGanxie()
        {
            AudioController.Play("Button2");
            GanxieOB.SetActive(false);
        }

        public void BtnXiugaiMima()
        {
            AudioController.Play("Button2");
            // Any text whose length is not 6 shows a notice and returns without sending.
            if (MimaIPF.text.Length != 6)
            {
                SMF.ShowTishi("请输入6位数字用作密码", EnumTishiType.Xitong);
                return;
            }
            ActionParam actionParam = new ActionParam();
            actionParam["NewMima"] = MimaIPF.text;
            // The reply is handled in OnXiugaiMimaCB.
            Net.Instance.Send(1044, OnXiugaiMimaCB, actionParam, true);
        }

        void OnXiugaiMimaCB(ActionResult actionResult)
        {
            if (actionResult == null) return;

            // Both repeatLogin and UnLogin send the player back to the "Denglu" scene.
            if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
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
                SMF.ShowTishi("数据出错，请重启游戏后再次修改", EnumTishiType.Xitong);
            }
            else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
            {

                SMF.ShowTishi("密码修改成功，建议截图保存", EnumTishiType.Zhongyao);

                TNowZhanghao.text = LinS.Passport;
                // The new value is read from MimaIPF again at callback time. It is written to the
                // label, to "Dbdzm1Password" (saved to disk at once) and to LinS.Password.
                TNowMima.text = MimaIPF.text;

                PlayerPrefs.SetString("Dbdzm1Password", MimaIPF.text);
                PlayerPrefs.Save();

                LinS.Password = MimaIPF.text;

            }
        }

    }
}
