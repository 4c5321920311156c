/*
 * Runs the login screen: it restores saved credentials, fetches a version check and announcement,
 * registers accounts by device identifier and logs in. Every request goes through NetWriter and
 * Net.Instance.Send, and its reply arrives in a callback that branches on the "SFanhui" code. A
 * successful registration stores the new credentials and then calls BtnDenglu straight away. A
 * successful login with GuideID 1006 starts a chain of three coroutines. They share the
 * LinS.IsDengluDataOK flag: each clears it, starts its loading calls, and waits for the flag to
 * become true before the next stage runs. When all three finish, the "Main" scene is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class Denglu : MonoBehaviour
    {
        /// <summary>
        /// Looked up in Awake by the object name "SceneManagerFun", so every later method expects
        /// that object to be in the scene. The component also receives this instance as SMF.Denglu.
        /// </summary>
        private SceneManagerFun SMF;

        public InputField IPFPassport;
        public InputField IPFPassword;
        public GameObject GonggaoOB;
        public Text TGonggao;
        public Text TNewV;
        public Text TNowV;
        public GameObject BtnGonggaoOB;
        public GameObject YouTishiOB;
        public Text TYouZhanghao;

        /// <summary>
        /// A snapshot of the input fields taken when the login request is sent. LinS and
        /// PlayerPrefs only receive it when the reply carries GuideID 1006, so edits made while the
        /// request is pending are not the ones saved.
        /// </summary>
        private string ZJZhanghao;
        private string ZJMima;
        //用于注册更新是保存的临时账号和密码

        // Use this for initialization
        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            SMF.Denglu = this;
            
        }

        void Start()
        {
            // Both keys must exist. A saved passport with no saved password is not restored, and
            // the fields keep their scene values.
            if (PlayerPrefs.HasKey("Dbdzm1Passport") && PlayerPrefs.HasKey("Dbdzm1Password"))
            {
                LinS.Passport = PlayerPrefs.GetString("Dbdzm1Passport");
                LinS.Password = PlayerPrefs.GetString("Dbdzm1Password");
                IPFPassport.text = LinS.Passport;
                IPFPassword.text = LinS.Password;
            }
            SetGonggao();
        }

        /// <summary>
        /// OnEnable runs on every activation, not once. Each time, the music restarts and the guest
        /// prompt is hidden. Without the "Dbdzm1YL" key, the global volume is left as it is.
        /// </summary>
        void OnEnable()
        {
            AudioController.PlayMusic("BG1", 1, 0, 0);
            if (PlayerPrefs.HasKey("Dbdzm1YL"))
            {
                AudioController.SetGlobalVolume(PlayerPrefs.GetFloat("Dbdzm1YL"));
            }
            YouTishiOB.SetActive(false); //游客注册提示 没选择之前 是否已有账号请选择

        }

        private void SetGonggao()
        {
            // The key and URL are set before each send here and in BtnZhuce and BtnDenglu, so each
            // request is configured no matter which ran first. BtnYouZhuce does not set them; in
            // this file its prompt is only shown by BtnZhuce, which sets them.
            NetWriter.SetMd5Key("YOUR_MD5_KEY");
            NetWriter.SetUrl(LinS.IPDizhi);
            Net.Instance.Send(1057, OnGetGonggaoCB, null, true);

            
        }

        void OnGetGonggaoCB(ActionResult actionResult)
        {
            // A null result is ignored, and so is any code not listed below. Kehuduan and Tingfu
            // show the same maintenance tip.
            if (actionResult != null)
            {
                if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.Kehuduan || actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.Tingfu)
                {
                    SMF.ShowTishi("游戏更新维护，停服中。", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.DataCuowu)
                {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.ZiyuanBugou)
                {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.Chenggong1)
                {
                    TNowV.text = LinS.VBanben;
                    TNewV.text = actionResult.Get<string>("BanbenV");

                    // This is an exact string compare. Any difference, older or newer, shows the
                    // update notice and hides the announcement button. For example, "1.2" and
                    // "1.2.0" count as different.
                    if (LinS.VBanben != actionResult.Get<string>("BanbenV"))
                    {
                        TGonggao.text = "<color=#957543>需要更新版本。</color>\n目前处于Taptap篝火计划测试期间，政策原因不提供自动更新。\n请在taptap中下载最新版本安装。";
                        BtnGonggaoOB.SetActive(false);
                    }
                    else
                    {
                        // Empty segments are skipped. A newline follows each kept segment that is
                        // not the last array element. "a|b" gives "a\nb", "a||b" gives "a\nb", and
                        // "a|" gives "a\n".
                        string[] strs = actionResult.Get<string>("Gonggao").Split('|');
                        string newStr = string.Empty;
                        for (int i = 0; i < strs.Length; i++)
                        {
                            if (strs[i].Length > 0)
                            {
                                newStr += strs[i];
                                if (i < strs.Length - 1)
                                {
                                    newStr += "\n";
                                }
                            }
                        }

                        TGonggao.text = newStr;
                        BtnGonggaoOB.SetActive(true);
                    }

                }
            }
        }

        public void BtnCloseGonggao()
        {
            AudioController.Play("Button1");
            GonggaoOB.SetActive(false);
        }

        public void BtnZhuce()
        {
            AudioController.Play("Button1");
            NetWriter.SetMd5Key("YOUR_MD5_KEY");
            NetWriter.SetUrl(LinS.IPDizhi);

            // A non-empty saved passport opens the prompt with that account instead of
            // registering. A saved empty string counts as no account.
            if (PlayerPrefs.HasKey("Dbdzm1Passport") && PlayerPrefs.GetString("Dbdzm1Passport").Length > 0)
            {
                YouTishiOB.SetActive(true);
                TYouZhanghao.text = PlayerPrefs.GetString("Dbdzm1Passport");
            }
            else
            {
                SMF.ShowLoadingTishi(true);

                string deviceID = SystemInfo.deviceUniqueIdentifier;
                ActionParam actionParam = new ActionParam();
                // The registration request carries only the device identifier and LinS.VZkey. The
                // server returns the passport and password.
                actionParam["DeviceID"] = deviceID;  //设备ID
                actionParam["VZkey"] = LinS.VZkey;
                Net.Instance.Send(1001, OnZhuceCB, actionParam, true);
            }
        }

        /// <summary>
        /// Confirms from the prompt and sends the same registration even though an account is
        /// saved. On success, OnZhuceCB overwrites the stored credentials.
        /// </summary>
        public void BtnYouZhuce()
        {
            AudioController.Play("Button1");
            SMF.ShowLoadingTishi(true);

            string deviceID = SystemInfo.deviceUniqueIdentifier;
            ActionParam actionParam = new ActionParam();
            actionParam["DeviceID"] = deviceID;  //设备ID
            actionParam["VZkey"] = LinS.VZkey;
            Net.Instance.Send(1001, OnZhuceCB, actionParam, true);
        }

        public void BtnYouFangqi()
        {
            AudioController.Play("Button1");
            YouTishiOB.SetActive(false);
        }

        void OnZhuceCB(ActionResult actionResult)
        {
            // The loading tip is hidden before anything is checked, so even a null reply clears
            // it.
            SMF.ShowLoadingTishi(false);
            if (actionResult != null)
            {
                if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.Tingfu)
                {
                    SMF.ShowTishi("目前更新维护中", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.Kehuduan)
                {
                    SMF.ShowTishi("客户端异常，或者需要更新客户端", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.Shibai1)
                {
                    SMF.ShowTishi("每次注册需要最长等待十分钟才能再次注册", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.Chenggong1)
                {
                    // On success, LinS, the input fields and PlayerPrefs are all filled before
                    // BtnDenglu runs. This matters because BtnDenglu reads the input fields, not
                    // LinS.
                    LinS.Passport = actionResult.Get<string>("PassportId");
                    LinS.Password = actionResult.Get<string>("Password");

                    IPFPassport.text = LinS.Passport;
                    IPFPassword.text = LinS.Password;

                    PlayerPrefs.SetString("Dbdzm1Passport", LinS.Passport);
                    PlayerPrefs.SetString("Dbdzm1Password", LinS.Password);
                    PlayerPrefs.SetString("Dbdzm1DevilId", LinS.AndroidID);
                    PlayerPrefs.Save();

                    BtnDenglu();
                }

            }
        }

        public void BtnDenglu()
        {
            AudioController.Play("Button1");
            SMF.ShowLoadingTishi(true);
            NetWriter.SetMd5Key("YOUR_MD5_KEY");
            NetWriter.SetUrl(LinS.IPDizhi);

            ActionParam actionParam = new ActionParam();
            // Sends the current field text, not LinS values, so a user-typed account is used as
            // is.
            actionParam["IPFZhanghao"] = IPFPassport.text;
            actionParam["IPFMima"] = IPFPassword.text;
            ZJZhanghao = IPFPassport.text;
            ZJMima = IPFPassword.text;
            actionParam["VZkey"] = LinS.VZkey;
            Net.Instance.Send(1003, OnDengluCB, actionParam, true);
        }

        void OnDengluCB(ActionResult actionResult)
        {
            SMF.ShowLoadingTishi(false);

            if (actionResult != null)
            {

                if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.Tingfu)
                {
                    // Here Tingfu reloads the "Denglu" scene rather than showing a tip.
                    SMF.LoadScene("Denglu");
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.DataCuowu)
                {
                    SMF.ShowTishi("账号密码有误", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.ZiyuanBugou)
                {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.Kehuduan)
                {
                    SMF.ShowTishi("客户端异常，或者需要更新客户端", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.Shibai1)
                {
                    SMF.ShowTishi("此账号已在线上", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSFanhui.Chenggong1)
                {
                    // With GuideID 1005, the "NewRole" dialogue starts, and nothing is saved or
                    // loaded here. NewRoleDenglu continues the flow. With GuideID 1006, the
                    // credentials are saved and loading starts. Any other GuideID leaves the
                    // screen idle.
                    if (actionResult.Get<int>("GuideID") == 1005)
                    {
                        SMF.StartDuihua("NewRole", "None", "None", "None");
                    }
                    else if (actionResult.Get<int>("GuideID") == 1006)
                    {
                        LinS.Passport = ZJZhanghao;
                        LinS.Password = ZJMima;

                        PlayerPrefs.SetString("Dbdzm1Passport", LinS.Passport);
                        PlayerPrefs.SetString("Dbdzm1Password", LinS.Password);
                        PlayerPrefs.SetString("Dbdzm1DevilId", LinS.AndroidID);
                        PlayerPrefs.Save();
                        StartCoroutine(IEDengluGetAllData());
                    }

                }
            }
        }

        /// <summary>
        /// This is the first of three chained stages. The flag is cleared after GetAllData is
        /// called, and the wait has no timeout, so the chain stalls until something sets
        /// LinS.IsDengluDataOK to true.
        /// </summary>
        IEnumerator IEDengluGetAllData()
        {
            SMF.ShowLoadingTishi(true);
            RenFun.GO.GetAllData();
            LinS.IsDengluDataOK = false;

            yield return new WaitUntil(() => LinS.IsDengluDataOK == true);


            StartCoroutine(IEDengluSCItem());
        }


        IEnumerator IEDengluSCItem()
        {
            SMF.ShowLoadingTishi(true);
            // The flag is cleared before the grid and item calls start, so the true value left by
            // the previous stage does not pass this wait at once.
            LinS.IsDengluDataOK = false;
            SMF.WPSCGrid(true);
            SMF.WPSCWupin();

            yield return new WaitUntil(() => LinS.IsDengluDataOK == true);

            SMF.ShowLoadingTishi(false);
            StartCoroutine(IECangjingSCSkill());
        }

        IEnumerator IECangjingSCSkill()
        {
            // This is the last stage. Only after its flag turns true does the music stop and the
            // "Main" scene load.
            SMF.ShowLoadingTishi(true);
            LinS.IsDengluDataOK = false;
            SMF.CJSCGrid(true);
            SMF.CJSCSkill(EnumSkillType.Quanzhang);


            yield return new WaitUntil(() => LinS.IsDengluDataOK == true);
            SMF.ShowLoadingTishi(false);
            AudioController.StopMusic(); //停止音乐
            SMF.LoadScene("Main");
        }

        /// <summary>
        /// Starts the same loading chain as GuideID 1006. It does not copy ZJZhanghao and ZJMima
        /// into LinS or PlayerPrefs.
        /// </summary>
        public void NewRoleDenglu()
        {
            StartCoroutine(IEDengluGetAllData());
        }
    }
}
