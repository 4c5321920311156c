/*
 * One result line: ZInit writes the label, starts the IntAddFTX on TInt counting from 0 to CoTo,
 * and shows JinshengOB only when CoIsJinsheng is true, which is false by default.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using DG.Tweening;

namespace EvlaVia
{
    public class OnTempJisuanOne : MonoBehaviour
    {
        #region 数据部分
        
        public Text TName;
        public Text TInt;
        public GameObject JinshengOB;

        #endregion

        #region 方法部分

        public void ZInit(string CoName, int CoTo,bool CoIsJinsheng = false)
        {
            TName.text = CoName;
            TInt.GetComponent<IntAddFTX>().ZInit(0, CoTo);
            JinshengOB.SetActive(CoIsJinsheng);
        }

        #endregion
    }
}
