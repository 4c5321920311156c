/*
 * Fills a Unity character detail panel from one RenD and handles the panel's buttons. ZInit copies
 * the character's stats, skills, items and Xue count into the text and image fields. The
 * sub-panels let the user pick equipped skills, swap or remove the weapon and armor, raise a Xue
 * value, or dismiss a player dizi. Each change builds an ActionParam and sends it with
 * Net.Instance.Send. The matching private callback writes to _nowDizi and the shared LinS lists
 * only when SFanhui is Success. ZInit should run before the other handlers, since until then they
 * read the empty RenD from the field initializer.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    /// <summary>
    /// Every public field must be assigned in the inspector. Each template object is cloned once
    /// per row and must carry the component fetched from it: OnTempAllSkillOne on TempAllSkillOne,
    /// OnTempSetSkillOne on TempWugongOne, and OnTempSetEquipOne on TempSetEquipOne.
    /// </summary>
    public class OnShowDizi : MonoBehaviour
    {
        /// <summary>
        /// Found by name in Awake, so the scene needs a GameObject named "SceneManagerFun" with
        /// that component before this panel wakes. The callbacks send their tips, scene reloads and
        /// newbie steps through it.
        /// </summary>
        private SceneManagerFun SMF;

        public Text DiziTitleName;
        public Text DiziName;
        public Image DiziIconIMG;
        public Text DiziTianfuName;

        public Text DiziZhanli;
        public Text DiziShanchangwg;
        public Text DiziZizhi;
        public Text DiziLevel;
        public Text DiziEXP;
        public Text DiziWugongLimit;
        public Text DiziTongxue;
        public Text DiziMaxHP;
        public Text DiziMaxMana;
        public Text DiziXishuQuanzhang;     //quanzhang
        public Text DiziXishuJian;          //jian
        public Text DiziXishuBingqi;        //bingqi
        public Text DiziXishuAndu;          //andu
        public Text DiziXishuZhitui;        //zhitui
        public Text DiziMingzhong;
        public Text DiziZhaojia;
        public Text DiziShanbi;
        public Text DiziSudu;
        public Text DiziBaoji;
        public Text DiziYubao;
        public Text DiziMianshang;
        public Text DiziZBNeigong;
        public Text DiziZBQinggong;
        public Text DiziZBTeji;
        public Text DiziZBWuqi;
        public Text DiziZBKongshou;
        public Image DiziZBWeaponIMG;
        public Image DiziZBArmorIMG;
        public GameObject DiziSetBtnOB;
        public GameObject DiziAllSkillListOB;
        public Transform DiziAllSkillParentTS;
        public GameObject TempAllSkillOne;
        public GameObject BtnGenghuanWeaponOB;   //only the player and the player's dizi can open
        public GameObject BtnGenghuanArmorOB;    //ditto
        public GameObject BtnChongxueOB;         //ditto
        public GameObject SetWugongOB;
        public Text SetNeigong;
        public Text SetQinggong;
        public Text SetTeji;
        public Text SetWuqi;
        public Text SetKongshou;
        public GameObject SetWugongListOB;
        public Transform SetWGParentTS;
        public GameObject TempWugongOne;
        public GameObject SetEquipListOB;
        public Transform SetEquipParentTS;
        public GameObject TempSetEquipOne;
        public GameObject ChongxueOB;
        /// <summary>
        /// CXShow indexes this list by the integer value of an EnumXue, so it needs an entry at
        /// every index a shown Xue can map to.
        /// </summary>
        public List<Transform> XuePositionList;
        /// <summary>
        /// CXShow moves this marker onto the selected Xue's position each time it runs.
        /// </summary>
        public Transform XueFtxTS;
        public Text TMaiName;
        public Text TMaiExp;
        public Text TMaiExpUp;
        public Text TMaiAddWhich;
        public Text TMaiAddV;
        public Text TMaiLingjing;

        /// <summary>
        /// Integer form of the Xue being shown. BtnChongxue sets it to 0 and SwitchXue sets it to
        /// the clicked index. BtnChongxueNei and its callback cast it back to EnumXue to read and
        /// write XueDic.
        /// </summary>
        private int _nowXueI;

        public GameObject BtnQiansanOB;
        public GameObject QiansanConfirmOB;

        /// <summary>
        /// The character on display. ZInit sets it, and the handlers and callbacks below read and
        /// update it; the callbacks pass it back into ZInit to redraw.
        /// </summary>
        private RenD _nowDizi = new RenD();
        /// <summary>
        /// Pending skill choices for the five slots. BtnMeSetShow seeds them from the equipped
        /// skills and JieshouSetSkill overwrites them. OnSetSkillCB copies them onto _nowDizi only
        /// after a Success reply.
        /// </summary>
        private SkillD _Neigong = new SkillD();
        private SkillD _Qinggong = new SkillD();
        private SkillD _Teji = new SkillD();
        private SkillD _Wuqi = new SkillD();
        private SkillD _Kongshou = new SkillD();
        /// <summary>
        /// The items BtnShowWeapon and BtnShowArmor open. ZInit and OnSetEquipCB keep them in step
        /// with the equipped items, and an empty EquipD stands for an empty slot.
        /// </summary>
        private EquipD _nowWeaponD = new EquipD();
        private EquipD _nowArmorD = new EquipD();

        /// <summary>
        /// The item sent by JieshouSetEquip. OnSetEquipCB reads it to know which item the reply
        /// concerns and, from its Type, whether it goes into the armor slot or the weapon slot.
        /// </summary>
        private EquipD _nowChangeEquipD = new EquipD();
        /// <summary>
        /// Records which list was opened last: BtnChangeWeapon sets it true and BtnChangeArmor sets
        /// it false. BtnXiexiaEquip and OnXiexiaEquipCB act on the weapon slot when it is true and
        /// the armor slot when it is false.
        /// </summary>
        private bool _isNowWeapon = true;
        
        private void Awake()
        {
            // Runs once before OnEnable, so SMF is set before any button on this panel can be
            // used.
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        private void OnEnable()
        {
            // Hides every sub-panel each time the panel is enabled. The panel therefore reopens on
            // the main view even if it was closed while a list or the confirmation was still up.
            SetWugongOB.SetActive(false);
            SetWugongListOB.SetActive(false);
            SetEquipListOB.SetActive(false);
            DiziAllSkillListOB.SetActive(false);
            ChongxueOB.SetActive(false);
            QiansanConfirmOB.SetActive(false);
        }

        //set dizi's data to show
        public void ZInit(RenD CoD)
        {
            // Stored before any field is drawn, because the button handlers act on whichever
            // character ZInit was last given.
            _nowDizi = CoD;

            DiziTitleName.text = CoD.Name;
            DiziName.text = CoD.Name;
            DiziName.color = ZFun.GO.GetColorFromPinzhi(CoD.Pinzhi, 1f);
            DiziTianfuName.text = CoD.Tianfu.Name;

            // The sprite path is LinS.RenIcon followed by PICZKey. overrideSprite changes what the
            // Image displays without replacing its assigned sprite.
            DiziIconIMG.overrideSprite = Resources.Load<Sprite>(LinS.RenIcon + CoD.PICZKey);

            DiziZhanli.text = CoD.Zhanli.ToString();
            DiziShanchangwg.text = ZFun.GO.GetXishuTypeName(CoD.XishuType);

            DiziZizhi.text = CoD.ZiZhi.ToString();
            DiziLevel.text = CoD.Level.ToString();
            DiziEXP.text = CoD.EXP.ToString();
            DiziWugongLimit.text = CoD.SkillLimit.ToString();

            // Only the player or a player dizi gets the armor, weapon and Xue buttons.
            // BtnChangeWeapon and BtnChangeArmor repeat this test in code, while BtnChongxue
            // checks only Pinzhi.
            if (CoD.IsPlayer || CoD.IsPlayerDizi == true)
            {
                BtnGenghuanArmorOB.SetActive(true);
                BtnGenghuanWeaponOB.SetActive(true);
                BtnChongxueOB.SetActive(true);
            }
            else
            {
                BtnGenghuanArmorOB.SetActive(false);
                BtnGenghuanWeaponOB.SetActive(false);
                BtnChongxueOB.SetActive(false);
            }
            
            // Counts the meridians that have reached their threshold. For the player the threshold
            // is a fixed 4000. For a disciple it is Pinzhi cubed times 30, for example Pinzhi 4
            // gives 4*4*4*30 = 1920.
            int _tongxueI = 0;
            if (CoD.IsPlayer == true)
            {
                foreach (var _temp in CoD.XueDic)
                {
                    if (_temp.Value >= 4000)
                    {
                        _tongxueI++;
                    }
                }
            }
            else
            {
                // The casts make the arithmetic integer-only. The same formula appears in CXShow
                // and BtnChongxueNei, so all three must change together or the counts and the Xue
                // panel will disagree.
                int _needExp = (int)CoD.Pinzhi * (int)CoD.Pinzhi * (int)CoD.Pinzhi * 30;
                foreach (var _temp in CoD.XueDic)
                {
                    if (_temp.Value >= _needExp)
                    {
                        _tongxueI++;
                    }
                }
            }

            // The comparison is >=, so a value exactly at the threshold counts; with Pinzhi 4 a
            // Xue at 1920 is counted and one at 1919 is not.
            DiziTongxue.text = _tongxueI.ToString();

            DiziMaxHP.text = CoD.MaxHP.ToString();
            DiziMaxMana.text = CoD.MaxMana.ToString();

            DiziXishuAndu.text = CoD.XishuAndu.ToString();
            DiziXishuBingqi.text = CoD.XishuBingqi.ToString();
            DiziXishuJian.text = CoD.XishuJian.ToString();
            DiziXishuQuanzhang.text = CoD.XishuQuanzhang.ToString();
            DiziXishuZhitui.text = CoD.XishuZhitui.ToString();

            DiziMingzhong.text = CoD.Mingzhong.ToString();
            DiziShanbi.text = CoD.Shanbi.ToString();
            DiziZhaojia.text = CoD.Zhaojia.ToString();
            DiziSudu.text = CoD.Sudu.ToString();
            DiziBaoji.text = CoD.Baoji.ToString();
            DiziYubao.text = CoD.Yubao.ToString();
            DiziMianshang.text = CoD.Mianshang.ToString();

            
            //set his skill
            if (CoD.ZBNeigong.ZKey != string.Empty && CoD.ZBNeigong.Name.Length > 0)
            {
                // A slot counts as filled only when both ZKey and Name are non-empty. Otherwise
                // the label is cleared, so text from an earlier ZInit call does not linger. The
                // same test guards each skill slot and item below.
                DiziZBNeigong.text = CoD.ZBNeigong.Name;
            }
            else
            {
                DiziZBNeigong.text = string.Empty;
            }

            if (CoD.ZBQinggong.ZKey != string.Empty && CoD.ZBQinggong.Name.Length > 0)
            {
                DiziZBQinggong.text = CoD.ZBQinggong.Name;
            }
            else
            {
                DiziZBQinggong.text = string.Empty;
            }

            if (CoD.ZBTeji.ZKey != string.Empty && CoD.ZBTeji.Name.Length > 0)
            {
                DiziZBTeji.text = CoD.ZBTeji.Name;
            }
            else
            {
                DiziZBTeji.text = string.Empty;
            }

            if (CoD.ZBWuqi.ZKey != string.Empty && CoD.ZBWuqi.Name.Length > 0)
            {
                DiziZBWuqi.text = CoD.ZBWuqi.Name;
            }
            else
            {
                DiziZBWuqi.text = string.Empty;
            }

            if (CoD.ZBKongshou.ZKey != string.Empty && CoD.ZBKongshou.Name.Length > 0)
            {
                DiziZBKongshou.text = CoD.ZBKongshou.Name;
            }
            else
            {
                DiziZBKongshou.text = string.Empty;
            }
            
            //set his equip
            if (CoD.ZBWeapon.ZKey != string.Empty && CoD.ZBWeapon.Name.Length > 0)
            {
                DiziZBWeaponIMG.gameObject.SetActive(true);
                DiziZBWeaponIMG.overrideSprite = Resources.Load<Sprite>(LinS.WupinIcon + CoD.ZBWeapon.PICZKey);
                // Kept in _nowWeaponD so BtnShowWeapon opens this item. The else branch resets it
                // to an empty EquipD, so the button does nothing for an empty slot after a redraw.
                _nowWeaponD = CoD.ZBWeapon;
            }
            else
            {
                DiziZBWeaponIMG.gameObject.SetActive(false);
                _nowWeaponD = new EquipD();
            }

            if (CoD.ZBArmor.ZKey != string.Empty && CoD.ZBArmor.Name.Length > 0)
            {
                DiziZBArmorIMG.gameObject.SetActive(true);
                DiziZBArmorIMG.overrideSprite = Resources.Load<Sprite>(LinS.WupinIcon + CoD.ZBArmor.PICZKey);
                // Same role as _nowWeaponD above, for the armor slot and BtnShowArmor.
                _nowArmorD = CoD.ZBArmor;
            }
            else
            {
                DiziZBArmorIMG.gameObject.SetActive(false);
                _nowArmorD = new EquipD();
            }
            
            
            //is it player or his dizi
            if (CoD.IsPlayer || CoD.IsPlayerDizi == true)
            {
                // The skill-setting button uses the same player-or-player-dizi test as the item
                // and Xue buttons.
                DiziSetBtnOB.SetActive(true);
            }
            else
            {
                DiziSetBtnOB.SetActive(false);
            }

            // The dismiss button depends on IsPlayerDizi alone. BtnQiansan adds the checks that
            // the character is not the player and is listed in LinS.DiziList.
            if (CoD.IsPlayerDizi == false)
            {
                BtnQiansanOB.SetActive(false);
            }
            else
            {
                BtnQiansanOB.SetActive(true);
            }
        }

        //press closeBtn to close
        public void BtnCloseShowDizi()
        {
            AudioController.Play("Button1");
            // Only this panel's object is disabled. The sub-panels are reset by OnEnable the next
            // time it opens.
            gameObject.SetActive(false);
        }






        //show all the skill
        public void BtnShowAllSkill()
        {
            AudioController.Play("Button1");
            DiziAllSkillListOB.SetActive(true);
            // ClearZiOB gets the parent before any rows are built. Then one row is cloned per
            // SkillList entry, in list order, and each row is initialised with that SkillD.
            ZFun.GO.ClearZiOB(DiziAllSkillParentTS);
            for (int i = 0; i < _nowDizi.SkillList.Count; i++)
            {
                GameObject _temp = Instantiate(TempAllSkillOne);
                _temp.SetActive(true);
                _temp.transform.SetParent(DiziAllSkillParentTS);
                _temp.GetComponent<OnTempAllSkillOne>().ZInit(_nowDizi.SkillList[i]);
            }
        }

        //press closeBtn to close
        public void BtnCloseShowAllSkill()
        {
            AudioController.Play("Button1");
            DiziAllSkillListOB.SetActive(false);
        }






        //press to show wugong list
        public void BtnMeSetShow()
        {
            AudioController.Play("Button1");
            
            // Clears the pending choices first, so edits cancelled in an earlier visit do not
            // carry over into this one.
            _Neigong = new SkillD();
            _Qinggong = new SkillD();
            _Teji = new SkillD();
            _Wuqi = new SkillD();
            _Kongshou = new SkillD();

            SetWugongOB.SetActive(true);

            if (_nowDizi.ZBNeigong.ZKey != string.Empty && _nowDizi.ZBNeigong.Name.Length > 0)
            {
                // Seeding the pending value with the equipped skill means confirming without edits
                // leaves every ZKey equal, and BtnSetConfirm then sends nothing.
                _Neigong = _nowDizi.ZBNeigong;
                SetNeigong.text = _nowDizi.ZBNeigong.Name;
            }
            else
            {
                SetNeigong.text = string.Empty;
            }

            if (_nowDizi.ZBQinggong.ZKey != string.Empty && _nowDizi.ZBQinggong.Name.Length > 0)
            {
                _Qinggong = _nowDizi.ZBQinggong;
                SetQinggong.text = _nowDizi.ZBQinggong.Name;
            }
            else
            {
                SetQinggong.text = string.Empty;
            }

            if (_nowDizi.ZBTeji.ZKey != string.Empty && _nowDizi.ZBTeji.Name.Length > 0)
            {
                _Teji = _nowDizi.ZBTeji;
                SetTeji.text = _nowDizi.ZBTeji.Name;
            }
            else
            {
                SetTeji.text = string.Empty;
            }

            if (_nowDizi.ZBWuqi.ZKey != string.Empty && _nowDizi.ZBWuqi.Name.Length > 0)
            {
                SetWuqi.text = _nowDizi.ZBWuqi.Name;
                _Wuqi = _nowDizi.ZBWuqi;
            }
            else
            {
                SetWuqi.text = string.Empty;
            }

            if (_nowDizi.ZBKongshou.ZKey != string.Empty && _nowDizi.ZBKongshou.Name.Length > 0)
            {
                SetKongshou.text = _nowDizi.ZBKongshou.Name;
                _Kongshou = _nowDizi.ZBKongshou;
            }
            else
            {
                SetKongshou.text = string.Empty;
            }
        }

        //to show wugong list
        public void BtnSetWugong(string CoS)
        {
            AudioController.Play("Button1");
            SetWugongListOB.SetActive(true);
            ZFun.GO.ClearZiOB(SetWGParentTS);
            // CoS picks the slot. "ng", "qg" and "tj" match a single type, "wq" matches Andu,
            // Bingqi or Jian, and "ks" matches Quanzhang or Zhitui. Any other string leaves the
            // cleared list empty.
            bool _isAlreadyTeji = false;
            foreach (var _temp in _nowDizi.SkillList)
            {
                if ((CoS == "ng" && _temp.Type == EnumSkillType.Neigong) 
                    || (CoS == "qg" && _temp.Type == EnumSkillType.Qinggong)
                    || (CoS == "tj" && _temp.Type == EnumSkillType.Teji)
                    || (CoS == "wq" && (_temp.Type == EnumSkillType.Andu || _temp.Type == EnumSkillType.Bingqi || _temp.Type == EnumSkillType.Jian))
                    || (CoS == "ks" && (_temp.Type == EnumSkillType.Quanzhang || _temp.Type == EnumSkillType.Zhitui))
                    )
                {
                    // Only the first Teji skill in SkillList gets a row; later ones are skipped,
                    // so the "tj" list holds at most one entry.
                    if (_temp.Type == EnumSkillType.Teji && _isAlreadyTeji == true)
                    {
                        continue;
                    }

                    if (_temp.Type == EnumSkillType.Teji)
                    {
                        _isAlreadyTeji = true;
                    }

                    GameObject _tempOB = Instantiate(TempWugongOne);
                    _tempOB.SetActive(true);
                    _tempOB.transform.SetParent(SetWGParentTS);
                    // Each row receives its SkillD and this panel's gameObject.
                    _tempOB.GetComponent<OnTempSetSkillOne>().ZInit(_temp, gameObject);
                }
            }
        }

        //back from the wugong list to equip 
        public void JieshouSetSkill(SkillD CoD)
        {
            // The list closes whatever type arrives. A type outside the switch leaves every
            // pending slot unchanged. Andu, Bingqi and Jian share the Wuqi slot, and Quanzhang and
            // Zhitui share the Kongshou slot, matching the filters in BtnSetWugong.
            SetWugongListOB.SetActive(false);
            switch (CoD.Type)
            {
                case EnumSkillType.Neigong:
                    _Neigong = CoD;
                    SetNeigong.text = CoD.Name;
                    break;
                case EnumSkillType.Qinggong:
                    _Qinggong = CoD;
                    SetQinggong.text = CoD.Name;
                    break;
                case EnumSkillType.Teji:
                    _Teji = CoD;
                    SetTeji.text = CoD.Name;
                    break;
                case EnumSkillType.Andu:
                    _Wuqi = CoD;
                    SetWuqi.text = CoD.Name;
                    break;
                case EnumSkillType.Bingqi:
                    _Wuqi = CoD;
                    SetWuqi.text = CoD.Name;
                    break;
                case EnumSkillType.Jian:
                    _Wuqi = CoD;
                    SetWuqi.text = CoD.Name;
                    break;
                case EnumSkillType.Quanzhang:
                    _Kongshou = CoD;
                    SetKongshou.text = CoD.Name;
                    break;
                case EnumSkillType.Zhitui:
                    _Kongshou = CoD;
                    SetKongshou.text = CoD.Name;
                    break;
            }
        }

        //press close the inferface
        public void BtnSetWugongClose()
        {
            AudioController.Play("Button1");
            // Closing here keeps the pending values in their fields, but nothing is sent.
            // BtnMeSetShow reseeds them on the next open.
            SetWugongOB.SetActive(false);
        }

        //press to set the wugong
        public void BtnSetConfirm()
        {
            AudioController.Play("Button1");
            // The comparison uses ZKey only. When all five match the equipped skills, no request
            // is made and the panel just closes.
            if (_Neigong.ZKey == _nowDizi.ZBNeigong.ZKey && _Qinggong.ZKey == _nowDizi.ZBQinggong.ZKey && _Teji.ZKey == _nowDizi.ZBTeji.ZKey && _Wuqi.ZKey == _nowDizi.ZBWuqi.ZKey && _Kongshou.ZKey == _nowDizi.ZBKongshou.ZKey)
            {
                SetWugongOB.SetActive(false);
                //新手七(2)
                if (LinS.NewbieI == 2)
                {
                    // Newbie step 2 completes here only while LinS.NewbieI is 2 and at least one
                    // of the Neigong or Qinggong keys is non-empty.
                    if (_Neigong.ZKey.Length > 0 || _Qinggong.ZKey.Length > 0)
                    {
                        SMF.WanchengNewbie(2);
                    }
                }
            }
            else
            {
                ActionParam _ap = new ActionParam();
                if (_nowDizi.IsPlayer)
                {
                    // The player is addressed by the literal "Player" and anyone else by ZKey;
                    // JieshouSetEquip uses the same rule.
                    _ap["RenZKey"] = "Player";
                }
                else
                {
                    _ap["RenZKey"] = _nowDizi.ZKey;
                }
                
                // Each slot starts at -1 and stays there unless some SkillList entry compares
                // equal to the pending choice.
                int _tempNeigong = -1;
                int _tempQinggong = -1;
                int _tempTeji = -1;
                int _tempWuqi = -1;
                int _tempKongshou = -1;

                // The scan uses ==. A later match overwrites an earlier one, so the index of the
                // last equal entry is sent.
                for (int i = 0; i < _nowDizi.SkillList.Count; i++)
                {
                    if (_nowDizi.SkillList[i] == _Neigong)
                    {
                        _tempNeigong = i;
                    }
                    if (_nowDizi.SkillList[i] == _Qinggong)
                    {
                        _tempQinggong = i;
                    }
                    if (_nowDizi.SkillList[i] == _Teji)
                    {
                        _tempTeji = i;
                    }
                    if (_nowDizi.SkillList[i] == _Wuqi)
                    {
                        _tempWuqi = i;
                    }
                    if (_nowDizi.SkillList[i] == _Kongshou)
                    {
                        _tempKongshou = i;
                    }
                }

                if (_nowDizi.IsPlayer == true)
                {
                    // The five indices go in slot order: Neigong, Qinggong, Teji, Wuqi, Kongshou.
                    // For example, 0, 2, -1, 3, -1 becomes "0|2|-1|3|-1" for the player and
                    // "0=2=-1=3=-1" for anyone else.
                    _ap["SetS"] = _tempNeigong + "|" + _tempQinggong + "|" + _tempTeji + "|" + _tempWuqi + "|" + _tempKongshou;
                }
                else
                {
                    _ap["SetS"] = _tempNeigong + "=" + _tempQinggong + "=" + _tempTeji + "=" + _tempWuqi + "=" + _tempKongshou;
                }
                // The reply goes to OnSetSkillCB; _nowDizi does not change until that callback
                // sees Success.
                Net.Instance.Send(1018, OnSetSkillCB, _ap, true);
            }
        }

        //back from the set skill
        private void OnSetSkillCB(ActionResult actionResult)
        {
            // A null result is ignored. repeatLogin or UnLogin loads the "Denglu" scene,
            // PanDuanShiBai and BuZu show a system tip, and any other code does nothing. The other
            // callbacks below follow the same ladder.
            if (actionResult != null)
            {
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
                {
                    SMF.LoadScene("Denglu");
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
                {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
                {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
                {
                    // Only on Success are the pending choices written to _nowDizi. The labels are
                    // then redrawn with the same filled-slot test ZInit uses.
                    _nowDizi.ZBNeigong = _Neigong;
                    _nowDizi.ZBQinggong = _Qinggong;
                    _nowDizi.ZBTeji = _Teji;
                    _nowDizi.ZBWuqi = _Wuqi;
                    _nowDizi.ZBKongshou = _Kongshou;
                    SMF.ShowTishi("设置装备技能完成", EnumTishiType.Zhongyao);
                    SetWugongOB.SetActive(false);

                    if (_nowDizi.ZBNeigong.ZKey != string.Empty && _nowDizi.ZBNeigong.Name.Length > 0)
                    {
                        DiziZBNeigong.text = _nowDizi.ZBNeigong.Name;
                    }
                    else
                    {
                        DiziZBNeigong.text = string.Empty;
                    }

                    if (_nowDizi.ZBQinggong.ZKey != string.Empty && _nowDizi.ZBQinggong.Name.Length > 0)
                    {
                        DiziZBQinggong.text = _nowDizi.ZBQinggong.Name;
                    }
                    else
                    {
                        DiziZBQinggong.text = string.Empty;
                    }

                    if (_nowDizi.ZBTeji.ZKey != string.Empty && _nowDizi.ZBTeji.Name.Length > 0)
                    {
                        DiziZBTeji.text = _nowDizi.ZBTeji.Name;
                    }
                    else
                    {
                        DiziZBTeji.text = string.Empty;
                    }

                    if (_nowDizi.ZBWuqi.ZKey != string.Empty && _nowDizi.ZBWuqi.Name.Length > 0)
                    {
                        DiziZBWuqi.text = _nowDizi.ZBWuqi.Name;
                    }
                    else
                    {
                        DiziZBWuqi.text = string.Empty;
                    }

                    if (_nowDizi.ZBKongshou.ZKey != string.Empty && _nowDizi.ZBKongshou.Name.Length > 0)
                    {
                        DiziZBKongshou.text = _nowDizi.ZBKongshou.Name;
                    }
                    else
                    {
                        DiziZBKongshou.text = string.Empty;
                    }

                    // Here newbie step 2 is reported without the LinS.NewbieI check that the
                    // no-change path in BtnSetConfirm applies.
                    SMF.WanchengNewbie(2);
                }
            }
        }

        //close the list
        public void BtnCloseSetWugongList()
        {
            AudioController.Play("Button1");
            SetWugongListOB.SetActive(false);
        }





        //to set his equip
        //press to show his weapon
        public void BtnShowWeapon()
        {
            AudioController.Play("Button1");
            // Opens the item only when the slot passes the filled-slot test, so an empty slot
            // ignores the press apart from the sound.
            if (_nowWeaponD.ZKey != string.Empty && _nowWeaponD.Name.Length > 0)
            {
                SMF.ShowEquip(_nowWeaponD, false);
            }
        }

        //press to show his armor
        public void BtnShowArmor()
        {
            AudioController.Play("Button1");
            if (_nowArmorD.ZKey != string.Empty && _nowArmorD.Name.Length > 0)
            {
                SMF.ShowEquip(_nowArmorD, false);
            }
        }





        //press to show weapon list to change
        public void BtnChangeWeapon()
        {
            AudioController.Play("Button1");
            // Characters that are neither the player nor a player dizi get only the click sound.
            if (_nowDizi.IsPlayer == false && _nowDizi.IsPlayerDizi == false)
            {
                return;
            }

            SetEquipListOB.SetActive(true);
            ZFun.GO.ClearZiOB(SetEquipParentTS);
            _isNowWeapon = true;

            // Sorts a copy, so LinS.EquipList keeps its own order. Comparing b to a puts higher
            // Pinzhi first; for example, Pinzhi 4, 2, 3 becomes 4, 3, 2. List.Sort is not stable,
            // so items with equal Pinzhi may appear in any order.
            var _tempList = new List<EquipD>(LinS.EquipList);
            _tempList.Sort((a, b) => b.Pinzhi.CompareTo(a.Pinzhi));

            for (int i = 0; i < _tempList.Count; i++)
            {
                // Anything whose Type is not Armor is treated as a weapon for this list.
                if (_tempList[i].Type != EnumItemType.Armor)
                {
                    GameObject _temp = Instantiate(TempSetEquipOne);
                    _temp.SetActive(true);
                    _temp.transform.SetParent(SetEquipParentTS);
                    _temp.GetComponent<OnTempSetEquipOne>().ZInit(_tempList[i], gameObject);
                }
            }
        }

        //press to show armor list to change
        public void BtnChangeArmor()
        {
            AudioController.Play("Button1");
            if (_nowDizi.IsPlayer == false && _nowDizi.IsPlayerDizi == false)
            {
                return;
            }

            SetEquipListOB.SetActive(true);
            ZFun.GO.ClearZiOB(SetEquipParentTS);
            _isNowWeapon = false;

            var _tempList = new List<EquipD>(LinS.EquipList);
            _tempList.Sort((a, b) => b.Pinzhi.CompareTo(a.Pinzhi));

            for (int i = 0; i < _tempList.Count; i++)
            {
                // The armor list keeps only Armor items, the exact complement of the weapon list
                // above.
                if (_tempList[i].Type == EnumItemType.Armor)
                {
                    GameObject _temp = Instantiate(TempSetEquipOne);
                    _temp.SetActive(true);
                    _temp.transform.SetParent(SetEquipParentTS);
                    _temp.GetComponent<OnTempSetEquipOne>().ZInit(_tempList[i], gameObject);
                }
            }
        }

        //back from the equip list to set the equip
        public void JieshouSetEquip(EquipD CoD)
        {
            // Stored so OnSetEquipCB can tell which item the reply refers to.
            _nowChangeEquipD = CoD;
            ActionParam _ap = new ActionParam();
            if (_nowDizi.IsPlayer)
            {
                _ap["RenZKey"] = "Player";
            }
            else
            {
                _ap["RenZKey"] = _nowDizi.ZKey;
            }
            // The item is identified by its key plus its level.
            _ap["EquipZKey"] = CoD.ZKey;
            _ap["EquipLevel"] = CoD.Level;
            // IsWeapon is 0 for Armor and 1 for every other Type, mirroring the split between the
            // two lists.
            if (CoD.Type == EnumItemType.Armor)
            {
                _ap["IsWeapon"] = 0;
            }
            else
            {
                _ap["IsWeapon"] = 1;
            }

            Net.Instance.Send(1019, OnSetEquipCB, _ap, true);
        }

        //back from the set equip
        private void OnSetEquipCB(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
                {
                    SMF.LoadScene("Denglu");
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
                {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
                {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
                {
                    // The old armor is added back to LinS.EquipList before the new item is
                    // assigned. The new item is then removed from the list, so the bag ends up
                    // holding the old item and not the new one.
                    if (_nowChangeEquipD.Type == EnumItemType.Armor)
                    {
                        _nowArmorD = _nowChangeEquipD;
                        if (_nowDizi.ZBArmor != null && _nowDizi.ZBArmor.ZKey.Length > 0)
                        {
                            LinS.EquipList.Add(_nowDizi.ZBArmor);
                        }
                        _nowDizi.ZBArmor = _nowChangeEquipD;
                        // Remove drops the first element equal to _nowArmorD, which was set to the
                        // chosen item just above.
                        LinS.EquipList.Remove(_nowArmorD);
                        SMF.UseOneEquip(_nowArmorD);
                        DiziZBArmorIMG.gameObject.SetActive(true);
                        DiziZBArmorIMG.overrideSprite = Resources.Load<Sprite>(LinS.WupinIcon + _nowChangeEquipD.PICZKey);
                        SetEquipListOB.SetActive(false);
                    }
                    else
                    {
                        // The weapon branch mirrors the armor branch, using _nowWeaponD and the
                        // weapon image.
                        _nowWeaponD = _nowChangeEquipD;
                        if (_nowDizi.ZBWeapon != null && _nowDizi.ZBWeapon.ZKey.Length > 0)
                        {
                            LinS.EquipList.Add(_nowDizi.ZBWeapon);
                        }
                        _nowDizi.ZBWeapon = _nowChangeEquipD;
                        LinS.EquipList.Remove(_nowWeaponD);
                        SMF.UseOneEquip(_nowWeaponD);
                        DiziZBWeaponIMG.gameObject.SetActive(true);
                        DiziZBWeaponIMG.overrideSprite = Resources.Load<Sprite>(LinS.WupinIcon + _nowChangeEquipD.PICZKey);
                        SetEquipListOB.SetActive(false);
                    }

                    // RefreshRenD runs before ZInit, so the redraw reads _nowDizi as it stands
                    // after that call.
                    RenFun.GO.RefreshRenD(_nowDizi, 1f);

                    ZInit(_nowDizi);
                    //新手八(4)
                    SMF.WanchengNewbie(4);
                }
            }
        }

        //close the equip list
        public void BtnCloseSetEquipList()
        {
            AudioController.Play("Button1");
            SetEquipListOB.SetActive(false);
        }

        //xiexia equip
        public void BtnXiexiaEquip()
        {
            AudioController.Play("Button1");
            // Returns early when the slot picked by _isNowWeapon is null or has an empty ZKey, so
            // nothing is sent for an empty slot.
            if (_isNowWeapon)
            {
                if (_nowDizi.ZBWeapon == null || _nowDizi.ZBWeapon.ZKey.Length <= 0)
                {
                    return;
                }
            }

            if (!_isNowWeapon)
            {
                if (_nowDizi.ZBArmor == null || _nowDizi.ZBArmor.ZKey.Length <= 0)
                {
                    return;
                }
            }
            
            ActionParam _ap = new ActionParam();
            _ap["RenZKey"] = _nowDizi.ZKey;
            if (_isNowWeapon)
            {
                // The key and level of the item being removed are what identify it in the request.
                _ap["ZKey"] = _nowDizi.ZBWeapon.ZKey;
                _ap["Level"] = _nowDizi.ZBWeapon.Level;
            }
            else
            {
                _ap["ZKey"] = _nowDizi.ZBArmor.ZKey;
                _ap["Level"] = _nowDizi.ZBArmor.Level;
            }
            
            Net.Instance.Send(1046, OnXiexiaEquipCB, _ap, true);
        }

        //back from the xiexia
        private void OnXiexiaEquipCB(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
                {
                    SMF.LoadScene("Denglu");
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
                {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
                {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
                {
                    if (_isNowWeapon)
                    {
                        // Builds a new EquipD from the removed item's key and level and hands it
                        // to LinS.EquipList and SMF.AddEquip. The slot is then set to an empty
                        // EquipD. BtnChangeWeapon rebuilds the weapon list from the updated
                        // LinS.EquipList and keeps _isNowWeapon true.
                        EquipD _temp = EquipFun.GO.SCEquip(_nowDizi.ZBWeapon.ZKey, _nowDizi.ZBWeapon.Level);
                        LinS.EquipList.Add(_temp);
                        SMF.AddEquip(_temp);
                        _nowDizi.ZBWeapon = new EquipD();
                        BtnChangeWeapon();
                    }
                    else
                    {
                        // Armor counterpart of the weapon branch. Its BtnChangeArmor call leaves
                        // _isNowWeapon false and redraws the armor list.
                        EquipD _temp = EquipFun.GO.SCEquip(_nowDizi.ZBArmor.ZKey, _nowDizi.ZBArmor.Level);
                        LinS.EquipList.Add(_temp);
                        SMF.AddEquip(_temp);
                        _nowDizi.ZBArmor = new EquipD();
                        BtnChangeArmor();
                    }
                    
                    // As in OnSetEquipCB, RefreshRenD comes before ZInit so the main view reflects
                    // the emptied slot.
                    RenFun.GO.RefreshRenD(_nowDizi, 1f);

                    ZInit(_nowDizi);
                }
            }
        }



        //chongxue
        //btn to show chongxue
        public void BtnChongxue()
        {
            AudioController.Play("Button1");

            // Compares the enum values directly, so any Pinzhi ordered below Yellow is refused.
            // The player is subject to this check too.
            if (_nowDizi.Pinzhi < EnumPinzhi.Yellow)
            {
                SMF.ShowTishi("黄色品质以上的弟子才可以冲穴", EnumTishiType.Xitong);
                return;
            }

            ChongxueOB.SetActive(true);
            // The index resets to 0 on every open, while the view starts on Dumai.
            _nowXueI = 0;
            CXShow(EnumXue.Dumai);
        }
        
        //to show any xue
        private void CXShow(EnumXue CoX)
        {
            // The cast requires XuePositionList to have an element at this enum's integer value.
            XueFtxTS.position = XuePositionList[(int) CoX].position;
            TMaiName.text = ZFun.GO.GetXueName(CoX);
            var _tempExp = _nowDizi.XueDic[CoX];
            
            TMaiExp.text = _tempExp.ToString();
            if (_nowDizi.IsPlayer == true)
            {
                // The same threshold rule as in ZInit: 4000 for the player, Pinzhi cubed times 30
                // otherwise. For example, Pinzhi 3 gives 3*3*3*30 = 810.
                TMaiExpUp.text = "4000";
            }
            else
            {
                int _pinzhiI = (int)_nowDizi.Pinzhi;
                TMaiExpUp.text = (_pinzhiI * _pinzhiI * _pinzhiI * 30).ToString();
            }

            // Each of the eight EnumXue cases sets the label for the stat it raises. A value
            // outside them leaves whatever label was shown before.
            switch (CoX)
            {
                case EnumXue.Dumai:
                    TMaiAddWhich.text = "增加生命：";
                    break;
                case EnumXue.Renmai:
                    TMaiAddWhich.text = "增加内力：";
                    break;
                case EnumXue.Chongmai:
                    TMaiAddWhich.text = "增加命中：";
                    break;
                case EnumXue.Daimai:
                    TMaiAddWhich.text = "增加暴击：";
                    break;
                case EnumXue.Yangwei:
                    TMaiAddWhich.text = "增加招架：";
                    break;
                case EnumXue.Yinwei:
                    TMaiAddWhich.text = "增加闪避：";
                    break;
                case EnumXue.yangqiao:
                    TMaiAddWhich.text = "增加免伤：";
                    break;
                case EnumXue.Yinqiao:
                    TMaiAddWhich.text = "增加速度：";
                    break;
            }

            // The displayed bonus is computed from this Xue and its current value, so it changes
            // as the value rises.
            TMaiAddV.text = ZFun.GO.GetXueValue(CoX, _tempExp).ToString();

            // Lingjing is redrawn here, so the Success callback's call to CXShow also refreshes
            // the balance shown.
            TMaiLingjing.text = LinS.Lingjing.ToString();
        }

        //switch Xue
        public void SwitchXue(int CoI, string CoS)
        {
            AudioController.Play("Button2");
            // CoI must be a valid EnumXue value and a valid index into XuePositionList, because
            // both CXShow and BtnChongxueNei rely on it.
            _nowXueI = CoI;
            CXShow((EnumXue) CoI);
        }

        //chongxue
        public void BtnChongxueNei()
        {
            // Two local checks come before any request: at least 200 Lingjing, and the selected
            // Xue still below its threshold. For example, a Pinzhi 4 dizi at 1920 is refused.
            if (LinS.Lingjing < 200)
            {
                SMF.ShowTishi("灵晶不足200，无法冲穴", EnumTishiType.Xitong);
                return;
            }

            int _pinzhiI = (int)_nowDizi.Pinzhi;
            int _tempExpMax = 0;
            if (_nowDizi.IsPlayer == true)
            {
                _tempExpMax = 4000;
            }
            else
            {
                _tempExpMax = _pinzhiI * _pinzhiI * _pinzhiI * 30;
            }

            if (_nowDizi.XueDic[(EnumXue)_nowXueI] >= _tempExpMax)
            {
                SMF.ShowTishi("此条经脉已经通窍，无需冲穴了", EnumTishiType.Xitong);
                return;
            }

            ActionParam _ap = new ActionParam();
            // Only the character key and the Xue index are sent; the reply carries the resulting
            // values.
            _ap["RenZKey"] = _nowDizi.ZKey;
            _ap["XueI"] = _nowXueI;
            Net.Instance.Send(1040, OnChongxueNeiCB, _ap, true);
        }

        //back from the chongxue
        private void OnChongxueNeiCB(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
                {
                    SMF.LoadScene("Denglu");
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
                {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
                {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
                {
                    AudioController.Play("LevelUp");
                    // The new Lingjing and Xue value are taken from the reply, not computed here.
                    // CXShow then redraws the same Xue with them.
                    LinS.Lingjing = actionResult.Get<int>("Lingjing");
                    _nowDizi.XueDic[(EnumXue)_nowXueI] = actionResult.Get<int>("NowEXP");
                    CXShow((EnumXue)_nowXueI);
                    SMF.RefreshData();
                    //新手七(6)
                    SMF.WanchengNewbie(6);
                    //每日加载（冲穴）
                    SMF.MeiriAdd(EnumMeiriT.Chongxue);
                }
            }
        }


        //close chongxue
        public void BtnCloseChongxue()
        {
            AudioController.Play("Button1");
            ChongxueOB.SetActive(false);
        }



        //qiansan
        //to qiansan
        public void BtnQiansan()
        {
            AudioController.Play("Button2");
            // Dismissal is refused unless the character is a player dizi, is not the player, and
            // has its ZKey in LinS.DiziList.
            if (_nowDizi.IsPlayerDizi == false)
            {
                return;
            }

            if (_nowDizi.IsPlayer == true)
            {
                return;
            }

            bool _isIn = false;
            // Membership is decided by ZKey match, not by object identity.
            foreach (var _temp in LinS.DiziList)
            {
                if (_temp.ZKey == _nowDizi.ZKey)
                {
                    _isIn = true;
                    break;
                }
            }

            if (_isIn == false)
            {
                return;
            }

            QiansanConfirmOB.SetActive(true);
        }

        //qiansan confirm
        public void BtnQiansanConfirm()
        {
            AudioController.Play("Button2");
            ActionParam _ap = new ActionParam();
            // Only the character's ZKey is sent. The panel is not touched until the callback sees
            // Success.
            _ap["ZHRenZkey"] = _nowDizi.ZKey;
            Net.Instance.Send(1050, OnQiansanConfirmCB, _ap, true);
        }

        //back from the qiansan
        private void OnQiansanConfirmCB(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                if (actionResult.Get<int>("SFanhui") == (int)EnumSF.repeatLogin || actionResult.Get<int>("SFanhui") == (int)EnumSF.UnLogin)
                {
                    SMF.LoadScene("Denglu");
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.PanDuanShiBai)
                {
                    SMF.ShowTishi("数据出错，建议重启游戏", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.BuZu)
                {
                    SMF.ShowTishi("资源不足", EnumTishiType.Xitong);
                }
                else if (actionResult.Get<int>("SFanhui") == (int)EnumSF.Success)
                {
                    // Walks backwards and stops at the first match from the end, so at most one
                    // entry with this ZKey is removed from DiziList.
                    for (int i = LinS.DiziList.Count - 1; i >= 0; i--)
                    {
                        if (_nowDizi.ZKey == LinS.DiziList[i].ZKey)
                        {
                            LinS.DiziList.RemoveAt(i);
                            break;
                        }
                    }
                    //出战名单、职务里也去掉（服务器已去掉）
                    LinS.ChuzhanDiziList.RemoveAll(d => d.ZKey == _nowDizi.ZKey);
                    // RemoveAll above drops every matching entry from ChuzhanDiziList. ConvertAll
                    // builds a new list in which each entry equal to this ZKey becomes "-1", so
                    // the other positions keep their places.
                    LinS.ZhiwuList = LinS.ZhiwuList.ConvertAll(z => z == _nowDizi.ZKey ? "-1" : z);

                    SMF.ShowTishi(_nowDizi.Name + "神色惨淡的离开了门派。", EnumTishiType.Zhongyao);
                    // This panel closes, and the main dizi panel closes too if it is open, so
                    // neither keeps showing the departed character.
                    gameObject.SetActive(false);
                    if (SMF.MainDiziOB.activeSelf == true)
                    {
                        SMF.MainDiziOB.SetActive(false);
                    }
                    SMF.RefreshData();
                }
            }
        }
        
        //no qiansan
        public void BtnQiansanNo()
        {
            AudioController.Play("Button2");
            // Cancelling only hides the confirmation; nothing is sent and no list changes.
            QiansanConfirmOB.SetActive(false);
        }
    }
}
