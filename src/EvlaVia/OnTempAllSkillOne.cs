/*
 * One skill row: ZInit stores the SkillD and fills its name, tinted by Pinzhi, and its level
 * through NumberToChinese. Clicking passes the stored skill to SMF.ShowSkill with false as the
 * second argument.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnTempAllSkillOne : MonoBehaviour
    {
        #region 数据部分

        private SceneManagerFun SMF;

        public Text Name;
        public Text Level;

        [HideInInspector]
        public SkillD MeSkillD;
        #endregion

        private void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        #region 方法部分
        /// <summary>
        /// 初始化
        /// </summary>
        public void ZInit(SkillD CoD)
        {
            MeSkillD = CoD;
            Name.text = CoD.Name;
            Name.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi);
            Level.text = ZFun.GO.NumberToChinese( CoD.Level);
            // Resetting localScale to one makes the row draw at its template scale whatever scale
            // it inherited when placed under its parent.
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 点击按钮 显示武功详情
        /// </summary>
        public void BtnMe()
        {
            AudioController.Play("Button1");
            SMF.ShowSkill(MeSkillD, false);
        }
        #endregion
    }
}
