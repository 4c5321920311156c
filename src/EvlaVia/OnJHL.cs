/*
 * Shows one tier of a challenge ladder, marks the challengers already passed, and starts a fight
 * against the current one. LinS.JHLInt is the number of the next challenger. From it ZInit picks
 * the tier background and the first plate number, and reads each plate's name from the NPC table.
 * ZInit also builds the challenger record that BtnTiaozhan later puts in a new FightInfo.
 * BtnTiaozhan refuses once the number is past 25, or when the player's Zhuanshi count is below
 * what that number requires.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace EvlaVia
{
    public class OnJHL : MonoBehaviour
    {
        private SceneManagerFun SMF;
        public Image JHLBGImg;
        public List<GameObject> MingpaiList;
        public Text TiaozhanName;
        public Text TNeed;
        private RenD _tiaozhanD = new RenD();

        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        void OnEnable()
        {
            // The requirement hint left by an earlier refusal is hidden again each time the panel
            // opens.
            TNeed.gameObject.SetActive(false);
            ZInit();
        }

        void ZInit()
        {
            // JHLInt up to 5 maps to StartInt 1, 6-10 to 6, 11-15 to 11, 16-20 to 16, and anything
            // higher to 21; StartInt is the ladder number of the first plate.
            int StartInt = 0;
            if (LinS.JHLInt <= 5)
            {
                JHLBGImg.overrideSprite = Resources.Load<Sprite>("Other/JHLBG1");
                StartInt = 1;
            }
            else if (LinS.JHLInt <= 10)
            {
                JHLBGImg.overrideSprite = Resources.Load<Sprite>("Other/JHLBG2");
                StartInt = 6;
            }
            else if (LinS.JHLInt <= 15)
            {
                JHLBGImg.overrideSprite = Resources.Load<Sprite>("Other/JHLBG3");
                StartInt = 11;
            }
            else if (LinS.JHLInt <= 20)
            {
                JHLBGImg.overrideSprite = Resources.Load<Sprite>("Other/JHLBG4");
                StartInt = 16;
            }
            else
            {
                JHLBGImg.overrideSprite = Resources.Load<Sprite>("Other/JHLBG5");
                StartInt = 21;
            }
            // One SQLiteHelper serves the whole loop and is closed after it.
            SQLiteHelper sqliteHelper = new SQLiteHelper();
            for (int i = 0; i < MingpaiList.Count; i++)
            {
                // A plate gets its Hua marker when its number is below JHLInt; e.g. JHLInt 8 gives
                // StartInt 6, so the plates for 6 and 7 are marked and 8 onward are not.
                if((i + StartInt) < LinS.JHLInt)
                {
                    MingpaiList[i].transform.Find("Hua").gameObject.SetActive(true);
                }
                else
                {
                    MingpaiList[i].transform.Find("Hua").gameObject.SetActive(false);
                }
                MingpaiList[i].GetComponentInChildren<Text>().text = sqliteHelper.QueryString("NPC", "Name", ZFun.GO.GetJHLZKey(i + StartInt));
                // Name colour follows the tier; StartInt is always one of these five values, so
                // exactly one branch applies.
                if (StartInt == 1)
                {
                    MingpaiList[i].GetComponentInChildren<Text>().color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.White, 1f);
                }
                if (StartInt == 6)
                {
                    MingpaiList[i].GetComponentInChildren<Text>().color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Green, 1f);
                }
                if (StartInt == 11)
                {
                    MingpaiList[i].GetComponentInChildren<Text>().color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Yellow, 1f);
                }
                if (StartInt == 16)
                {
                    MingpaiList[i].GetComponentInChildren<Text>().color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Purple, 1f);
                }
                if (StartInt == 21)
                {
                    MingpaiList[i].GetComponentInChildren<Text>().color = ZFun.GO.GetColorFromPinzhi(EnumPinzhi.Orange, 1f);
                }
            }
            sqliteHelper.SQLiteClose();
            // The challenger is built for JHLInt itself, the next number not yet passed, and kept
            // for BtnTiaozhan.
            _tiaozhanD = RenFun.GO.SCJHLNPC(ZFun.GO.GetJHLZKey(LinS.JHLInt));

            TiaozhanName.text = "挑战" + _tiaozhanD.Name;
        }

        public void BtnCloseJHL()
        {
            AudioController.Play("Button2");
            gameObject.SetActive(false);
        }

        public void BtnTiaozhan()
        {
            if(LinS.JHLInt > 25)
            {
                SMF.ShowTishi("今日你的挑战已经全部完成", EnumTishiType.Xitong);
                return;
            }
            TNeed.gameObject.SetActive(false);
            // Requirements rise with the ladder number: 16-18 need 1 Zhuanshi, 19-21 need 2, 22-23
            // need 3 and 24-25 need 4. The checks run in order and stop at the first failure, e.g.
            // JHLInt 20 with Zhuanshi 1 passes the first check and is refused by the second.
            if(LinS.JHLInt > 15 && LinS.Zhuanshi < 1)
            {
                SMF.ShowTishi("需要1次转世方能挑战", EnumTishiType.Xitong);
                TNeed.gameObject.SetActive(true);
                TNeed.text = "此人物需要1次转世方能挑战";
                return;
            }
            if (LinS.JHLInt > 18 && LinS.Zhuanshi < 2)
            {
                SMF.ShowTishi("需要2次转世方能挑战", EnumTishiType.Xitong);
                TNeed.gameObject.SetActive(true);
                TNeed.text = "此人物需要2次转世方能挑战";
                return;
            }
            if (LinS.JHLInt > 21 && LinS.Zhuanshi < 3)
            {
                SMF.ShowTishi("需要3次转世方能挑战", EnumTishiType.Xitong);
                TNeed.gameObject.SetActive(true);
                TNeed.text = "此人物需要3次转世方能挑战";
                return;
            }
            if (LinS.JHLInt > 23 && LinS.Zhuanshi < 4)
            {
                SMF.ShowTishi("需要4次转世方能挑战", EnumTishiType.Xitong);
                TNeed.gameObject.SetActive(true);
                TNeed.text = "此人物需要4次转世方能挑战";
                return;
            }
            // The panel closes first. A fresh FightInfo then replaces any previous one, with the
            // player in PList and the stored challenger in DList, before the scene manager starts
            // the fight.
            gameObject.SetActive(false);
            LinS.FightInfo = new FightInfo();
            LinS.FightInfo.FightType = EnumFightType.Jianghul;
            LinS.FightInfo.PList.Add(RenFun.PlayerD);
            LinS.FightInfo.DList.Add(_tiaozhanD);
            SMF.EnterFight();
        }
    }
}
