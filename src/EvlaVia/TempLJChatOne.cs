/*
 * One chat line. ZInit copies a MessageD's sender details and text into the row, and a click opens
 * that sender's player info unless the sender is the local user.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class TempLJChatOne : MonoBehaviour
    {
        SceneManagerFun SMF;
        
        public Text TMPName;
        public Text TZJName;
        public Text TLevel;
        public Text TDuanwei;
        public Text TZhuanshi;
        public Text TMessage;

        public RectTransform TitleRect;
        /// <summary>
        /// Stays -1 until ZInit stores the sender's UserId.
        /// </summary>
        int _meUserId = -1;
        #region Base Method
        private void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }
        #endregion

        #region Button

        public void ZInit(MessageD CoD)
        {
            _meUserId = CoD.UserId;
            TMPName.text = "<" + CoD.MPName + ">";
            
            TZJName.text = CoD.ZJName;
            // The level is derived from EXP and the rank from DWFen, instead of being sent
            // directly.
            TLevel.text = ZFun.GO.GetMenpaiLevel(CoD.EXP).ToString();
            TDuanwei.text = ZFun.GO.GetDuanweiFromFen(CoD.DWFen);
            TZhuanshi.text = CoD.ZhuanshiI + "转";
            TMessage.text = CoD.Message;
            // Rebuilds the title layout now so it fits the new name, level and rank texts.
            LayoutRebuilder.ForceRebuildLayoutImmediate(TitleRect);
        }

        public void BtnMe()
        {
            AudioController.Play("Button2");
            // Clicking your own message does nothing.
            if (_meUserId == LinS.UserId)
            {
                return;
            }
            SMF.ShowPlayerInfo(_meUserId);
        }
        #endregion
    }
}
