/*
 * A row with two actions on the same stored RenD: BtnMe shows the record's details through
 * SMF.ShowDizi, and BtnMeChoose hands it to SMF.JieshouChooseDizi. ZInit fills portrait, name,
 * level and Tianfu name; before it runs, both buttons send the default new RenD. SMF is found by
 * object name in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnTempChooseZJOne : MonoBehaviour
    {
        #region 数据部分

        private SceneManagerFun SMF;

        public Image RenIcon; //弟子头像
        public Text RenName; //弟子姓名
        public Text RenLevel; //弟子等级
        public Text RenTianfuName; //弟子天赋名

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
        public void ZInit(RenD CoD)
        {
            // Both buttons read MeRenD, so a later ZInit call redirects them to the new record.
            MeRenD = CoD;
            RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + CoD.PICZKey);
            RenName.text = CoD.Name;
            RenName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi);

            RenLevel.text = CoD.Level.ToString();
            RenTianfuName.text = CoD.Tianfu.Name;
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
            SMF.JieshouChooseDizi(MeRenD);
        }
        #endregion
    }
}
