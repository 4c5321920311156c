/*
 * Shows the detail panel for a single item, switching between an equipment section and a material
 * section. Each init method fills the shared name and description fields, then the fields of its
 * own section. ZInitJiesuan repeats the equipment fill of ZInit but hides all three storage and
 * action objects. The other two methods choose which of those objects appear from CoIsInCangku.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace EvlaVia
{
    public class OnShowItem : MonoBehaviour
    {
        #region 数据部分

        /// <summary>
        /// These two sections are toggled opposite each other in every init method, so only one of
        /// them is visible after any call.
        /// </summary>
        public GameObject WupinInfoEquipOB; //物品信息 装备
        public GameObject WupinInfoCailiaoOB; //物品信息 材料

        public Text WupinName; //物品信息名称
        public Text WupinDescription; //物品描述
        public Text ZBType; //装备类型
        public Text ZBMainshuxing; //装备主属性
        public Text ZBMainshuxingNum; //装备主属性数值
        public Text ZBQianghuaLevel; //装备强化等级
        /// <summary>
        /// The two lists are parallel: slot i of each holds the name and the value of the same
        /// entry, so both need at least as many elements as any FujiaSXDIC has keys.
        /// </summary>
        public List<Text> ZBFujiaList;
        public List<Text> ZBFujiaNumList; //装备附加列表
        public GameObject ZBInCKEquipOB; //在仓库
        public GameObject ZBEquipOBOn; //在侠客行界面
        public GameObject ZBFenjieBtnOB; //分解按钮

        public Text CLType; //材料类型
        public Text CLValueName; //材料取值名前缀
        public GameObject ZBInCKCailiaoOB; //在仓库



        #endregion

        #region 方法部分

        /// <summary>
        /// 关闭物品展示界面
        /// </summary>
        public void BtnCloseWupinShow()
        {
            AudioController.Play("Button1");
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// 初始化物品展示界面 装备
        /// </summary>
        /// <param name="CoD"></param>
        public void ZInit(EquipD CoD, bool CoIsInCangku)
        {
            WupinInfoEquipOB.SetActive(true);
            WupinInfoCailiaoOB.SetActive(false);

            WupinName.text = CoD.Name; //名称
            WupinName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi, 1f); //颜色
            WupinDescription.text = CoD.Description; //描述

            ZBType.text = ZFun.GO.GetItemTypeName(CoD.Type); //类型

            // Only Armor gets the "防御" label; every other EnumItemType value falls through to
            // "攻击".
            if (CoD.Type == EnumItemType.Armor)
            {
                ZBMainshuxing.text = "防御";
            }
            else
            { 
                ZBMainshuxing.text = "攻击";
            }
            ZBMainshuxingNum.text = CoD.MainShuxing.ToString();

            ZBQianghuaLevel.text = CoD.Level.ToString();

            // All name slots are hidden first so that slots used by an item shown earlier do not
            // stay visible; for example, after an item with three entries, one with a single entry
            // refills slot 0 and leaves slots 1 and 2 hidden.
            foreach (Text NowText in ZBFujiaList)
            {
                NowText.gameObject.SetActive(false);
            }
            int NowIndex = 0;
            // Each key takes the next slot in the dictionary's enumeration order; more keys than
            // slots makes the List indexer throw ArgumentOutOfRangeException.
            foreach (EnumFujiaSX NowKey in CoD.FujiaSXDIC.Keys)
            {
                ZBFujiaList[NowIndex].gameObject.SetActive(true);
                ZBFujiaList[NowIndex].text = ZFun.GO.GetFujiaSXName(NowKey);
                ZBFujiaNumList[NowIndex].text = CoD.FujiaSXDIC[NowKey].ToString();
                NowIndex += 1;
            }

            // In storage the storage object and ZBFenjieBtnOB are shown; otherwise ZBEquipOBOn is
            // shown instead and the button is hidden.
            if (CoIsInCangku)
            {
                ZBInCKEquipOB.SetActive(true);
                ZBEquipOBOn.SetActive(false);
                ZBFenjieBtnOB.SetActive(true);
            }
            else
            {
                ZBInCKEquipOB.SetActive(false);
                ZBEquipOBOn.SetActive(true);
                ZBFenjieBtnOB.SetActive(false);
            }
        }
        /// <summary>
        /// 初始化物品展示界面 装备 结算界面专用
        /// </summary>
        /// <param name="CoD"></param>
        public void ZInitJiesuan(EquipD CoD)
        {
            WupinInfoEquipOB.SetActive(true);
            WupinInfoCailiaoOB.SetActive(false);

            WupinName.text = CoD.Name; //名称
            WupinName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi, 1f); //颜色
            WupinDescription.text = CoD.Description; //描述

            ZBType.text = ZFun.GO.GetItemTypeName(CoD.Type); //类型

            if (CoD.Type == EnumItemType.Armor)
            {
                ZBMainshuxing.text = "防御";
            }
            else
            {
                ZBMainshuxing.text = "攻击";
            }
            ZBMainshuxingNum.text = CoD.MainShuxing.ToString();

            ZBQianghuaLevel.text = CoD.Level.ToString();

            foreach (Text NowText in ZBFujiaList)
            {
                NowText.gameObject.SetActive(false);
            }
            int NowIndex = 0;
            foreach (EnumFujiaSX NowKey in CoD.FujiaSXDIC.Keys)
            {
                ZBFujiaList[NowIndex].gameObject.SetActive(true);
                ZBFujiaList[NowIndex].text = ZFun.GO.GetFujiaSXName(NowKey);
                ZBFujiaNumList[NowIndex].text = CoD.FujiaSXDIC[NowKey].ToString();
                NowIndex += 1;
            }


            // None of the three objects is shown here, so this variant offers no storage or equip
            // actions.
            ZBInCKEquipOB.SetActive(false);
            ZBEquipOBOn.SetActive(false);
            ZBFenjieBtnOB.SetActive(false);
        }
        /// <summary>
        /// 初始化物品展示界面 材料
        /// </summary>
        /// <param name="CoD"></param>
        public void ZInit(CailiaoD CoD, bool CoIsInCangku)
        {
            WupinInfoEquipOB.SetActive(false);
            WupinInfoCailiaoOB.SetActive(true);

            WupinName.text = CoD.Name; //名称
            WupinName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi, 1f); //颜色
            WupinDescription.text = CoD.Description; //描述

            CLType.text = ZFun.GO.GetItemTypeName(CoD.Type);
            CLValueName.text = CoD.ValueName;
            // The value name gets its own colour from ValuePinzhi, independent of the colour set
            // on the item name from Pinzhi.
            CLValueName.color = ZFun.GO.GetColorFromPinzhi(CoD.ValuePinzhi, 1f);

            // For materials only ZBInCKCailiaoOB depends on CoIsInCangku.
            if (CoIsInCangku)
            {
                ZBInCKCailiaoOB.SetActive(true);
            }
            else
            {
                ZBInCKCailiaoOB.SetActive(false);
            }
        }
        #endregion
    }
}
