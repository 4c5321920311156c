/*
 * A row in a list of RenD records: ZInit stores its record and fills portrait, name, level and
 * Tianfu name, and BtnMe asks SMF to show that record. The portrait path joins LinS.RenIcon and
 * PICZKey; if Resources.Load finds nothing, overrideSprite is null and the Image keeps its normal
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnTempAllDiziOne : MonoBehaviour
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
            // BtnMe passes exactly what is stored here; until ZInit runs, MeRenD is the default
            // new RenD.
            MeRenD = CoD;
            RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + CoD.PICZKey);
            RenName.text = CoD.Name;
            RenName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi);

            RenLevel.text = CoD.Level.ToString();
            RenTianfuName.text = CoD.Tianfu.Name;

        }

        /// <summary>
        /// 点击按钮 显示侠客详情
        /// </summary>
        public void BtnMe()
        {
            AudioController.Play("Button1");
            SMF.ShowDizi(MeRenD);
        }

        #endregion
    }
}
