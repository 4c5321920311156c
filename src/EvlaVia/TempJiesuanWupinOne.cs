/*
 * One item tile in a result list, filled with either an EquipD or a CailiaoD. Each ZInit overload
 * stores its item and resets the other field, and BtnMe uses _type to open the matching detail
 * view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class TempJiesuanWupinOne : MonoBehaviour
    {
        SceneManagerFun SMF;
        public Image IMGPinzhi;
        public Image IMGIcon;
        public Text TCount;
        [HideInInspector]
        public EnumItemType _type;
        public EquipD _equipd = new EquipD();
        public CailiaoD _cailiaoD = new CailiaoD();


        #region Base Method
        private void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }
        #endregion

        #region Button
        public void ZInit(EquipD CoEquip)
        {
            _type = CoEquip.Type;
            _equipd = CoEquip;
            // Resetting the unused field keeps a reused tile from carrying the previous item's
            // data.
            _cailiaoD = new CailiaoD();
            IMGPinzhi.color = ZFun.GO.GetColorFromPinzhi(CoEquip.Pinzhi);
            // Equipment icons load by PICZKey and materials by ZKey, both under LinS.WupinIcon.
            // Only materials show a count.
            IMGIcon.overrideSprite = Resources.Load<Sprite>(LinS.WupinIcon + CoEquip.PICZKey);
            TCount.gameObject.SetActive(false);
        }
        public void ZInit(CailiaoD CoCailiao)
        {
            _type = CoCailiao.Type;
            _equipd = new EquipD();
            _cailiaoD = CoCailiao;
            IMGPinzhi.color = ZFun.GO.GetColorFromPinzhi(CoCailiao.Pinzhi);
            IMGIcon.overrideSprite = Resources.Load<Sprite>(LinS.WupinIcon + CoCailiao.ZKey);
            TCount.gameObject.SetActive(true);
            TCount.text = CoCailiao.Count.ToString();
        }

        public void BtnMe()
        {
            AudioController.Play("Button1");
            // DiziSuipian and Canye open the material view; every other _type opens the equipment
            // view with _equipd.
            if(_type == EnumItemType.DiziSuipian || _type == EnumItemType.Canye)
            {
                SMF.ShowCailiao(_cailiaoD, false);
            }
            else
            {
                SMF.ShowJiesuanEquip(_equipd);
            }
        }
        #endregion
    }
}
