/*
 * A ranking row like the experience ranking, but it shows the raw DWFen score instead of a level.
 * It tints the sect name for ranks 1 to 6, and a click opens the player's info by UserId.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using LitJson;

namespace EvlaVia
{
    public class TempPHLunjianOne : MonoBehaviour
    {
        private SceneManagerFun SMF;
        /// <summary>
        /// -1 means ZInit hasn't run yet, and BtnMe ignores clicks then.
        /// </summary>
        private int _meUserId = -1;

        public Text TNum;
        public Text TMPName;
        public Text TZJName;
        public Text TDWFen;

        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        public void ZInit(int CoNum, PaihangD CoD)
        {
            _meUserId = CoD.UserId;
            TNum.text = CoNum.ToString();
            TMPName.text = CoD.MenpaiName;
            // Ranks past 6 keep whatever color TMPName already had.
            if (CoNum == 1) { TMPName.color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Red); }
            if (CoNum == 2) { TMPName.color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Orange); }
            if (CoNum == 3) { TMPName.color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Purple); }
            if (CoNum == 4) { TMPName.color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Yellow); }
            if (CoNum == 5) { TMPName.color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Cyan); }
            if (CoNum == 6) { TMPName.color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Green); }
            TZJName.text = CoD.ZhujueName;
            TDWFen.text = CoD.DWFen.ToString();
        }

        public void BtnMe()
        {
            if(_meUserId == -1) { return; }
            SMF.ShowPlayerInfo(_meUserId);
        }
    }
}
