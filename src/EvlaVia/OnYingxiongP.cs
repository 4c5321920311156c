/*
 * Shows the hero collection panel. On enable it lists the White-quality entries of
 * LinS.YingxiongpList and computes a completion percentage; tab clicks rebuild the list for other
 * qualities. Each list item calls back into JieshouYXBtn to open a detail panel. From that panel,
 * BtnZhaohuan checks collection, roster size and duplicates before sending request 1039. On
 * success, OnZhaohuanCB adds the returned disciple to LinS.DiziList. _nowShowRenD and _nowShoulu
 * carry the chosen hero from the detail panel to the request and on to its callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnYingxiongP : MonoBehaviour
    {
        SceneManagerFun SMF;

        public Transform YXSvParentTS;
        public GameObject TempYXOne;
        public Text TWanchengdu;

        public GameObject ZhaohuanPanelOB;
        public Text TZhaohuanName;
        public Text TZhaohuanWuxi;
        public Text TZhaohuanNeigong;
        public Text TZhaohuanKongshou;
        public Text TZhaohuanWuqi;
        public Text TZhaohuanQinggong;
        public Text TZhaohuanTeji;

        /// <summary>
        /// Whether the hero in the detail panel is fully collected. JieshouYXBtn sets it, and it is
        /// checked before any request is sent.
        /// </summary>
        bool _nowShoulu = false;
        /// <summary>
        /// The hero last shown in the detail panel. The callback reads this field's ZKey and Name
        /// when the reply arrives, not a copy taken at send time.
        /// </summary>
        RenD _nowShowRenD = new RenD();


        #region Base Method
        private void Awake()
        {
            // Needs a scene object named SceneManagerFun that carries this component; if none
            // exists, Find returns null and the GetComponent call throws.
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }


        private void OnEnable()
        {
            // Every opening starts with the detail panel closed and the White tab's list showing.
            ZhaohuanPanelOB.SetActive(false);
            ShowYX(EnumPinzhi.White);

            float shoulu = 0;
            // Counts the entries whose Count is -1; the divisor below is fixed at 135.
            for (int i = 0; i < LinS.YingxiongpList.Count; i++)
            {
                if(LinS.YingxiongpList[i].Count == -1)
                {
                    shoulu = shoulu + 1;
                }
            }
            // Float division, then truncation. 40 such entries give 40/135 = 0.296, shown as 29%.
            // All 135 give 100, capped to 98. A single one gives 0.74, which truncates to 0 and
            // shows the under-one-percent text.
            shoulu = shoulu / 135;
            int intshoulu = (int)(shoulu * 100);
            if(intshoulu > 98)
            {
                intshoulu = 98;
            }
            if(intshoulu <= 0)
            {
                TWanchengdu.text = "不到1%";
            }
            else
            {
                TWanchengdu.text = intshoulu + "%";
            }
        }
        #endregion

        #region Button
        public void BtnCloseYXP()
        {
            AudioController.Play("Button2");
            gameObject.SetActive(false);
        }
        #endregion

        void ShowYX(EnumPinzhi CoP)
        {
            AudioController.Play("Button2");
            // Clears the existing children first, so switching tabs replaces the list instead of
            // appending to it.
            ZFun.GO.ClearZiOB(YXSvParentTS);

            List<TupleSP<RenD, int>> doData = new List<TupleSP<RenD, int>>();
            foreach (TupleSP<RenD,int> found in LinS.YingxiongpList)
            {
                if (found.Data.Pinzhi == CoP)
                {
                    doData.Add(found);
                }
            }

            for (int i = 0; i < doData.Count; i++)
            {
                GameObject go = GameObject.Instantiate(TempYXOne, YXSvParentTS);
                go.SetActive(true);
                // Each item receives its RenD, this panel for callbacks, and its Count.
                go.GetComponent<TempYXOne>().ZInit(doData[i].Data, this, doData[i].Count);
            }
        }

        public void JieshouYXBtn(RenD CoD, bool CoIsShoulu)
        {
            _nowShowRenD = CoD;
            ZhaohuanPanelOB.SetActive(true);
            TZhaohuanName.text = CoD.Name;
            TZhaohuanName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi);
            TZhaohuanWuxi.text = ZFun.GO.GetXishuTypeName(CoD.XishuType);
            // Each of the five skill slots shows the skill's Name only when the slot is non-null
            // and its ZKey is non-empty. Otherwise it shows the empty-slot placeholder.
            if(CoD.ZBNeigong != null)
            {
                if (CoD.ZBNeigong.ZKey.Length > 0)
                    TZhaohuanNeigong.text = CoD.ZBNeigong.Name;
                else
                    TZhaohuanNeigong.text = "<无>";
            }
            else
            {
                TZhaohuanNeigong.text = "<无>";
            }

            if (CoD.ZBKongshou != null)
            {
                if (CoD.ZBKongshou.ZKey.Length > 0)
                    TZhaohuanKongshou.text = CoD.ZBKongshou.Name;
                else
                    TZhaohuanKongshou.text = "<无>";
            }
            else
            {
                TZhaohuanKongshou.text = "<无>";
            }


            if (CoD.ZBWuqi != null)
            {
                if (CoD.ZBWuqi.ZKey.Length > 0)
                    TZhaohuanWuqi.text = CoD.ZBWuqi.Name;
                else
                    TZhaohuanWuqi.text = "<无>";
            }
            else
            {
                TZhaohuanWuqi.text = "<无>";
            }


            if (CoD.ZBQinggong != null)
            {
                if (CoD.ZBQinggong.ZKey.Length > 0)
                    TZhaohuanQinggong.text = CoD.ZBQinggong.Name;
                else
                    TZhaohuanQinggong.text = "<无>";
            }
            else
            {
                TZhaohuanQinggong.text = "<无>";
            }

            if (CoD.ZBTeji != null)
            {
                if (CoD.ZBTeji.ZKey.Length > 0)
                    TZhaohuanTeji.text = CoD.ZBTeji.Name;
                else
                    TZhaohuanTeji.text = "<无>";
            }
            else
            {
                TZhaohuanTeji.text = "<无>";
            }

            _nowShoulu = CoIsShoulu;
        }
        public void BtnZhaohuan()
        {
            AudioController.Play("Button2");
            // Returns silently while the shown RenD's ZKey equals string.Empty. Each check after
            // this shows a Xitong notice and returns before any request is sent.
            if(_nowShowRenD.ZKey == string.Empty)
            {
                return;
            }
            if (!_nowShoulu)
            {
                SMF.ShowTishi("该人物还未收集完成", EnumTishiType.Xitong);
                return;
            }
            // The roster cap is 12; with 12 or more disciples already, no request goes out.
            if(LinS.DiziList.Count >= 12)
            {
                SMF.ShowTishi("门派弟子已经满了，无法传书", EnumTishiType.Xitong);
                return;
            }
            foreach (RenD found in LinS.DiziList)
            {
                if(found.ZKey == _nowShowRenD.ZKey)
                {
                    SMF.ShowTishi("该弟子已经在门派阵容内了",EnumTishiType.Xitong);
                    return;
                }
            }

            ActionParam Info = new ActionParam();
            Info["ZHRenZkey"] = _nowShowRenD.ZKey;
            // Sends only the hero's ZKey; OnZhaohuanCB handles the reply.
            Net.Instance.Send(1039, OnZhaohuanCB, Info);
        }
        void OnZhaohuanCB(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                // A repeated or missing login sends the player back to the Denglu scene.
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
                {
                    SMF.LoadScene("Denglu");
                    return;
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
                {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                    return;
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
                {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                    return;
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
                {
                    // On success, appends a disciple built from the hero's ZKey, shows a Zhongyao
                    // notice and calls WanchengNewbie(8).
                    LinS.DiziList.Add(RenFun.GO.SCPlayerDiziFromS(string.Empty, true, _nowShowRenD.ZKey));
                    SMF.ShowTishi(_nowShowRenD.Name + "收到传书后，马不停蹄的回到门派内", EnumTishiType.Zhongyao);
                    SMF.WanchengNewbie(8);
                }
            }
            // Reached on success, on a null result, or on any code not listed above. The three
            // error branches return first and leave the panel open.
            ZhaohuanPanelOB.SetActive(false);
        }

        public void BtnZhaohuanFangqi()
        {
            AudioController.Play("Button2");
            ZhaohuanPanelOB.SetActive(false);
        }

        public void JieshouYXSwitchTG(int CoI, string CoS)
        {
            // Tab indexes 0..6 map to White through Red. Any other index leaves the list
            // unchanged.
            switch(CoI)
            {
                case 0:
                    ShowYX(EnumPinzhi.White);
                    break;
                case 1:
                    ShowYX(EnumPinzhi.Green);
                    break;
                case 2:
                    ShowYX(EnumPinzhi.Cyan);
                    break;
                case 3:
                    ShowYX(EnumPinzhi.Yellow);
                    break;
                case 4:
                    ShowYX(EnumPinzhi.Purple);
                    break;
                case 5:
                    ShowYX(EnumPinzhi.Orange);
                    break;
                case 6:
                    ShowYX(EnumPinzhi.Red);
                    break;
            }
        }

        
    }
}
