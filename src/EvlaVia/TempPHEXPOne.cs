/*
 * A ranking row: ZInit shows the rank, sect name and lead name, Zhuanshi as a Chinese numeral with
 * "转", and a level worked out from MenpaiEXP with "级". It tints the sect name for ranks 1 to 6.
 * Clicking opens that player's info through SceneManagerFun.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using LitJson;

namespace EvlaVia
{
    public class TempPHEXPOne : MonoBehaviour
    {
        private SceneManagerFun SMF;
        /// <summary>
        /// -1 marks a row not yet filled by ZInit; BtnMe does nothing while it holds.
        /// </summary>
        private int _meUserId = -1;

        public Text TNum;
        public Text TMPName;
        public Text TZJName;
        public Text TZhuanshi;
        public Text TLevel;

        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        public void ZInit(int CoNum,PaihangD CoD)
        {
            _meUserId = CoD.UserId;
            TNum.text = CoNum.ToString();
            TMPName.text = CoD.MenpaiName;
            // Only ranks 1 to 6 set a color; rank 7 and beyond leave TMPName's color as it was,
            // including a color from an earlier ZInit on this row.
            if (CoNum == 1) { TMPName.color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Red); }
            if (CoNum == 2) { TMPName.color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Orange); }
            if (CoNum == 3) { TMPName.color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Purple); }
            if (CoNum == 4) { TMPName.color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Yellow); }
            if (CoNum == 5) { TMPName.color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Cyan); }
            if (CoNum == 6) { TMPName.color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Green); }
            TZJName.text = CoD.ZhujueName;
            TZhuanshi.text = ZFun.GO.NumberToChinese(CoD.Zhuanshi) + "转";
            TLevel.text = ZFun.GO.GetMenpaiLevel(CoD.MenpaiEXP) + "级";
        }

        public void BtnMe()
        {
            if (_meUserId == -1) { return; }
            SMF.ShowPlayerInfo(_meUserId);
        }
    }
}
