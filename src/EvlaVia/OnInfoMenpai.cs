/*
 * Fills a read-only sect summary panel from the static LinS game state and the player record each
 * time the panel is enabled, and hides the panel on the close button. ZInit does all the work in
 * one pass: office holders are looked up by key in the disciple list, and resource and building
 * values are printed as numbers. Collection totals are counted, and flag lists become one of two
 * fixed texts. Nothing is cached, so values that change while the panel is closed show up the next
 * time it opens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace EvlaVia
{
    public class OnInfoMenpai : MonoBehaviour
    {
        public Text TShijian;

        public Text TMenpaiName;
        public Text TZJName;
        public Text TFuzhangmen;
        public Text TZuoHufa;
        public Text TYouHufa;
        public Text TChuangongzl;
        public Text TZhifazl;

        public Text TLevel;
        public Text TEXP;
        public Text TEXPNeed;
        public Text TShane;

        public Text TZhuanshi;
        public Text TTongqian;
        public Text TYinpiao;
        public Text TYuanbao;
        public Text TYanjiudian;
        public Text TTiekuang;
        public Text TPige;
        public Text TDuanwei;
        public Text TShouluYXP;
        public Text TShouluCJG;

        public Text TZhengdian;
        public Text TCangjinge;
        public Text TYanwu;
        public Text TLilian;
        public Text TJiuguan;
        public Text TYingxiongling;
        public Text TLingjing;
        public Text TYueli;

        public Text TTequan1;
        public Text TTequan2;
        public Text TTequan3;

        /// <summary>
        /// Runs on every activation, so reopening the panel reads all values again.
        /// </summary>
        void OnEnable()
        {
            ZInit();
        }

        private void ZInit()
        {
            TShijian.text = ZFun.GO.GetJianghuTime();

            TMenpaiName.text = LinS.MenpaiName;
            TZJName.text = RenFun.PlayerD.Name;
            // Slots 1 to 5 of ZhiwuList each hold a disciple key, or the string "-1" for an empty
            // office; slot 0 is not read here. A real key is resolved through GetRenDFromDiziList
            // and its Name shown; otherwise a fixed placeholder text is shown.
            if (LinS.ZhiwuList[1] != "-1")
            {
                TFuzhangmen.text = ZFun.GO.GetRenDFromDiziList(LinS.ZhiwuList[1]).Name;
            }
            else
            {
                TFuzhangmen.text = "无";
            }
            if (LinS.ZhiwuList[2] != "-1")
            {
                TZuoHufa.text = ZFun.GO.GetRenDFromDiziList(LinS.ZhiwuList[2]).Name;
            }
            else
            {
                TZuoHufa.text = "无";
            }
            if (LinS.ZhiwuList[3] != "-1")
            {
                TYouHufa.text = ZFun.GO.GetRenDFromDiziList(LinS.ZhiwuList[3]).Name;
            }
            else
            {
                TYouHufa.text = "无";
            }
            if (LinS.ZhiwuList[4] != "-1")
            {
                TChuangongzl.text = ZFun.GO.GetRenDFromDiziList(LinS.ZhiwuList[4]).Name;
            }
            else
            {
                TChuangongzl.text = "无";
            }
            if (LinS.ZhiwuList[5] != "-1")
            {
                TZhifazl.text = ZFun.GO.GetRenDFromDiziList(LinS.ZhiwuList[5]).Name;
            }
            else
            {
                TZhifazl.text = "无";
            }

            TLevel.text = LinS.MenpaiLevel.ToString();
            TEXP.text = LinS.MenpaiEXP.ToString();
            // The EXP target is the square of the level times 100, e.g. level 3 needs 3 * 3 * 100
            // = 900.
            TEXPNeed.text = (LinS.MenpaiLevel * LinS.MenpaiLevel * 100).ToString();
            // Zero takes the first prefix. A negative value keeps its own minus sign after the
            // second prefix, e.g. -12 shows that prefix followed by -12.
            if (LinS.MenpaiShane >= 0)
            {
                TShane.text = "正气" + LinS.MenpaiShane;
            }
            else
            {
                TShane.text = "负神" + LinS.MenpaiShane;
            }

            TZhuanshi.text = LinS.Zhuanshi.ToString();
            TTongqian.text = LinS.Tongqian.ToString();
            TYinpiao.text = LinS.Yinpiao.ToString();
            TYuanbao.text = LinS.Yuanbao.ToString();
            TYanjiudian.text = LinS.Yanjiudian.ToString();
            TTiekuang.text = LinS.Tiekuang.ToString();
            TPige.text = LinS.Pige.ToString();
            TDuanwei.text = ZFun.GO.GetDuanweiFromFen(LinS.DWFen);
            // An entry counts as collected when its Count is -1; the same counter is reset and
            // reused for the second list.
            int NumInt = 0;
            foreach (TupleSP<RenD, int> _li in LinS.YingxiongpList)
            {
                if (_li.Count == -1)
                {
                    NumInt++;
                }
            }
            TShouluYXP.text = NumInt.ToString();
            NumInt = 0;
            foreach (TupleSP<SkillD, int> _li in LinS.CangjinggeList)
            {
                if (_li.Count == -1)
                {
                    NumInt++;
                }
            }
            TShouluCJG.text = NumInt.ToString();

            // Each of these five building keys is read from JianzhuLevelDic directly, with no
            // check that the key is present.
            TZhengdian.text = LinS.JianzhuLevelDic[EnumJianzhu.Zhengdian].ToString();
            TCangjinge.text = LinS.JianzhuLevelDic[EnumJianzhu.Cangjing].ToString();
            TYanwu.text = LinS.JianzhuLevelDic[EnumJianzhu.Yanwu].ToString();
            TLilian.text = LinS.JianzhuLevelDic[EnumJianzhu.Lilian].ToString();
            TJiuguan.text = LinS.JianzhuLevelDic[EnumJianzhu.Jiuguan].ToString();

            TYingxiongling.text = LinS.Yingxiongling.ToString();
            TLingjing.text = LinS.Lingjing.ToString();
            TYueli.text = LinS.Yueli.ToString();

            // TequanList positions 0 to 2 map to the three privilege labels; only the value 1
            // shows the first text, and any other value shows the placeholder.
            if (LinS.TequanList[0] == 1)
            {
                TTequan1.text = "有";
            }
            else
            {
                TTequan1.text = "无";
            }
            if (LinS.TequanList[1] == 1)
            {
                TTequan2.text = "有";
            }
            else
            {
                TTequan2.text = "无";
            }
            if (LinS.TequanList[2] == 1)
            {
                TTequan3.text = "有";
            }
            else
            {
                TTequan3.text = "无";
            }
        }

        public void BtnCloseMe()
        {
            AudioController.Play("Button2");
            gameObject.SetActive(false);
        }
    }
}
