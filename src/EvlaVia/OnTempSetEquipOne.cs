/*
 * An equipment row in a selection list: ZInit stores the EquipD and the GameObject to report back
 * to, and fills the name, tinted by Pinzhi, and the level. Clicking calls JieshouSetEquip on that
 * object's OnShowDizi, so CoOB must carry that component or the click throws.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnTempSetEquipOne : MonoBehaviour
    {
        #region 数据部分


        public Text Name;
        public Text Level;

        [HideInInspector]
        public EquipD MeEquipD;

        [HideInInspector]
        public GameObject MeFanhuiOB;
        #endregion
        #region 方法部分
        /// <summary>
        /// 初始化
        /// </summary>
        public void ZInit(EquipD CoD,GameObject CoOB)
        {
            MeFanhuiOB = CoOB;
            MeEquipD = CoD;
            Name.text = CoD.Name;
            Name.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi);
            Level.text = CoD.Level.ToString();
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 点击按钮 发送数据
        /// </summary>
        public void BtnMe()
        {
            AudioController.Play("Button1");
            MeFanhuiOB.GetComponent<OnShowDizi>().JieshouSetEquip(MeEquipD);
        }
        #endregion
    }
}
