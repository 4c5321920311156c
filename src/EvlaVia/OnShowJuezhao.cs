/*
 * Displays one JuezhaoD in a popup: ZInit copies its name, description, ManaBi and LengqueHuihe
 * into text fields, and the close button plays a sound and hides the popup.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using DG.Tweening;

namespace EvlaVia
{
    public class OnShowJuezhao : MonoBehaviour
    {
        #region 数据部分

        public Text SJuezhaoName; //绝招名称
        public Text SJuezhaoDescription; //绝招描述
        public Text SJuezhaoMana; //绝招内力
        public Text SJuezhaoLengque; //绝招冷却
        public Text SJuezhaoQuandan; //绝招单体全体

        #endregion

        #region 方法部分

        public void ZInit(JuezhaoD CoD)
        {
            SJuezhaoName.text = CoD.Name;
            SJuezhaoDescription.text = CoD.Description;
            SJuezhaoMana.text = CoD.ManaBi.ToString();
            SJuezhaoLengque.text = CoD.LengqueHuihe.ToString();
            // IsQuanti selects between the two fixed labels "全体" and "单体".
            if (CoD.IsQuanti)
            {
                SJuezhaoQuandan.text = "全体";
            }
            else
            {
                SJuezhaoQuandan.text = "单体";
            }
        }

        public void BtnCloseShowJuezhao()
        {
            AudioController.Play("Button1");
            this.gameObject.SetActive(false);
        }

        #endregion
    }
}
