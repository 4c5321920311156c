/*
 * A row cloned by OnShowDiziList.ZInit for each listed RenD, and for the player when requested.
 * ZInit fills portrait, name, level and Tianfu name and decides through CoIsChoose whether the
 * choose button appears. BtnMe shows the record's details and BtnMeChoose hands it to
 * SMF.JieshouChooseDizi.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnTempDiziListOne : MonoBehaviour
    {
        #region 数据部分

        private SceneManagerFun SMF;

        public Image RenIcon; //弟子头像
        public Text RenName; //弟子姓名
        public Text RenLevel; //弟子等级
        public Text RenTianfuName; //弟子天赋名
        public GameObject ChooseBtnOB;

        [HideInInspector]
        public RenD MeRenD = new RenD(); //弟子数据

        #endregion

        private void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        #region 方法部分
        /// <summary>
        /// 初始化
        /// </summary>
        public void ZInit(RenD CoD,bool CoIsChoose)
        {
            MeRenD = CoD;
            RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + CoD.PICZKey);
            RenName.text = CoD.Name;
            RenName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi);

            RenLevel.text = CoD.Level.ToString();
            RenTianfuName.text = CoD.Tianfu.Name;

            // ChooseBtnOB is visible only when CoIsChoose is true; BtnMe stays available either
            // way.
            if (CoIsChoose)
            {
                ChooseBtnOB.SetActive(true);
            }
            else
            {
                ChooseBtnOB.SetActive(false);
            }
        }

        /// <summary>
        /// 点击按钮 显示弟子详情
        /// </summary>
        public void BtnMe()
        {
            AudioController.Play("Button1");
            SMF.ShowDizi(MeRenD);
        }

        /// <summary>
        /// 点击按钮 选择弟子
        /// </summary>
        public void BtnMeChoose()
        {
            AudioController.Play("Button1");
            // The choose handler receives the stored reference set by the last ZInit call.
            SMF.JieshouChooseDizi(MeRenD);
        }
        #endregion
    }
}
