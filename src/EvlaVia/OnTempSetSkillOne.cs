/*
 * A skill row in a selection list: ZInit stores the SkillD and the GameObject to report back to,
 * and fills the name, tinted by Pinzhi, and the level through NumberToChinese. Clicking calls
 * JieshouSetSkill on that object's OnShowDizi, so CoOB must carry that component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnTempSetSkillOne : MonoBehaviour
    {
        #region 数据部分


        public Text Name;
        public Text Level;

        [HideInInspector]
        public SkillD MeSkillD;

        [HideInInspector]
        public GameObject MeFanhuiOB;
        #endregion
        #region 方法部分
        /// <summary>
        /// 初始化
        /// </summary>
        public void ZInit(SkillD CoD, GameObject CoOB)
        {
            MeFanhuiOB = CoOB;
            MeSkillD = CoD;
            Name.text = CoD.Name;
            Name.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi);
            Level.text = ZFun.GO.NumberToChinese(CoD.Level);
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 点击按钮 发送数据
        /// </summary>
        public void BtnMe()
        {
            AudioController.Play("Button1");
            MeFanhuiOB.GetComponent<OnShowDizi>().JieshouSetSkill(MeSkillD);
        }
        #endregion
    }
}
