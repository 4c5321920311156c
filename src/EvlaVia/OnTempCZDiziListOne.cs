/*
 * A candidate row: ZInit fills it from a RenD, and clicking hands that record to
 * SMF.OnAllDizi.JieshouCZDiziList and then destroys the row. The click is refused when
 * LinS.ChuzhanDiziList already holds four or more entries.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnTempCZDiziListOne : MonoBehaviour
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
            MeRenD = CoD;
            RenIcon.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + CoD.PICZKey);
            RenName.text = CoD.Name;
            RenName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi);

            RenLevel.text = CoD.Level.ToString();
            RenTianfuName.text = CoD.Tianfu.Name;
        }

        /// <summary>
        /// 点击按钮 将弟子加入出战名单
        /// </summary>
        public void BtnMe()
        {
            AudioController.Play("Button1");
            // At the limit of four, the click still plays its sound but nothing else happens, and
            // the row stays in place.
            if (LinS.ChuzhanDiziList.Count >= 4)
            {
                return;
            }
            SMF.OnAllDizi.JieshouCZDiziList(MeRenD);
            // Destroying the row after the hand-off means no row can send its record a second
            // time.
            Destroy(this.gameObject);
        }

        #endregion
    }
}
