/*
 * One interaction button for a character in the Jianghu view. ZInit stores one EnumJHRenGN value
 * and sets the child label's text and color for it. BtnMe forwards that stored value to
 * SMF.Jianghu.JieshouRenJiaohuBtn. The Awake lookup must find the scene's SceneManagerFun before
 * the first click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class TempJHRenJiaohuOne : MonoBehaviour
    {
        SceneManagerFun SMF;
        /// <summary>
        /// Starts as None and stays so until ZInit runs; a click before then forwards None.
        /// </summary>
        EnumJHRenGN _meGongneng = EnumJHRenGN.None;


        #region Base Method
        private void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }
        #endregion

        #region Button
        public void ZInit(EnumJHRenGN CoGN)
        {
            _meGongneng = CoGN;
            // GetComponentInChildren returns the first Text on this object or its children, so the
            // label must be the first Text that search reaches. None and any unlisted value leave
            // the label unchanged.
            switch (CoGN)
            {
                case EnumJHRenGN.Duihua:
                    // Duihua sets only the text and keeps the current color, so a reused button
                    // that showed a red action before would stay red.
                    GetComponentInChildren<Text>().text = "对话";
                    break;
                case EnumJHRenGN.Jisha:
                    GetComponentInChildren<Text>().text = "击杀";
                    GetComponentInChildren<Text>().color = ZFun.GO.GetTYColor(EnumTYColor.Red);
                    break;
                case EnumJHRenGN.Lueduo:
                    GetComponentInChildren<Text>().text = "掠夺";
                    GetComponentInChildren<Text>().color = ZFun.GO.GetTYColor(EnumTYColor.Red);
                    break;
                case EnumJHRenGN.Qingjiao:
                    GetComponentInChildren<Text>().text = "请教";
                    GetComponentInChildren<Text>().color = ZFun.GO.GetTYColor(EnumTYColor.Orange);
                    break;
                case EnumJHRenGN.Songli:
                    GetComponentInChildren<Text>().text = "送礼";
                    GetComponentInChildren<Text>().color = ZFun.GO.GetTYColor(EnumTYColor.Orange);
                    break;
                case EnumJHRenGN.Task:
                    GetComponentInChildren<Text>().text = "任务";
                    GetComponentInChildren<Text>().color = ZFun.GO.GetTYColor(EnumTYColor.Yellow);
                    break;
                case EnumJHRenGN.TiaozhanDD:
                    GetComponentInChildren<Text>().text = "挑战";
                    GetComponentInChildren<Text>().color = ZFun.GO.GetTYColor(EnumTYColor.Red);
                    break;
                case EnumJHRenGN.Tiguan:
                    GetComponentInChildren<Text>().text = "踢馆";
                    GetComponentInChildren<Text>().color = ZFun.GO.GetTYColor(EnumTYColor.Red);
                    break;
                case EnumJHRenGN.Touxue:
                    GetComponentInChildren<Text>().text = "偷学";
                    GetComponentInChildren<Text>().color = ZFun.GO.GetTYColor(EnumTYColor.Red);
                    break;
                case EnumJHRenGN.YaoBaowu:
                    GetComponentInChildren<Text>().text = "宝物";
                    GetComponentInChildren<Text>().color = ZFun.GO.GetTYColor(EnumTYColor.Orange);
                    break;
                case EnumJHRenGN.Zhuxian:
                    GetComponentInChildren<Text>().text = "主线任务";
                    GetComponentInChildren<Text>().color = ZFun.GO.GetTYColor(EnumTYColor.Yellow);
                    break;
            }
        }
        

        public void BtnMe()
        {
            AudioController.Play("Button2");
            // Only the stored function value is passed; no character is named in this call.
            SMF.Jianghu.JieshouRenJiaohuBtn(_meGongneng);
        }
        #endregion
    }
}
