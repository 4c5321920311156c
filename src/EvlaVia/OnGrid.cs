/*
 * Runs one inventory slot that holds either a piece of equipment or a stackable material. It shows
 * the item's quality colour, icon and count, and passes clicks to the scene manager. SetOpen locks
 * or unlocks the slot, SetFirst empties it, and one of the two ZInit overloads fills it. A fill is
 * refused while the slot already holds something or is locked, so a slot must be emptied before it
 * is refilled. IsHaveWupin, IsLocked and _type are the shared state that BtnMe and RefreshCount
 * read to decide what to do.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnGrid : MonoBehaviour
    {
        /// <summary>
        /// Found by object name in Awake; BtnMe reports clicks through it.
        /// </summary>
        private SceneManagerFun SMF;

        public int GridNUm;
        public GameObject WupinOB;
        public Image IMGPinzhi;
        public Image IMGIcon;
        public Text TCount;
        public GameObject LockOB;
        /// <summary>
        /// Only one of _equipd and _cailiaoD carries real data at a time; the other is replaced by
        /// a fresh empty object, not null.
        /// </summary>
        public EquipD _equipd = new EquipD();
        public CailiaoD _cailiaoD = new CailiaoD();
        [HideInInspector]
        public bool IsHaveWupin;
        [HideInInspector]
        public bool IsLocked;
        /// <summary>
        /// Decides how BtnMe and RefreshCount treat the slot: Canye and DiziSuipian are handled as
        /// materials, every other value as equipment.
        /// </summary>
        public EnumItemType _type;

        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        /// <summary>
        /// Empties the slot without touching IsLocked, so a locked slot stays locked.
        /// </summary>
        public void SetFirst()
        {
            IsHaveWupin = false;
            _type = EnumItemType.None;
            _equipd = new EquipD();
            _cailiaoD = new CailiaoD();
            WupinOB.SetActive(false);
        }

        public void SetOpen(bool CoIsOpen)
        {
            IsLocked = !CoIsOpen;
            WupinOB.SetActive(CoIsOpen);
            LockOB.SetActive(!CoIsOpen);

            // Closing also clears the contents, so a slot that is reopened starts empty and can be
            // filled again by ZInit.
            if (CoIsOpen == false)
            {
                _type = EnumItemType.None;
                _equipd = new EquipD();
                _cailiaoD = new CailiaoD();
                IsHaveWupin = false;
            }
        }

        public void ZInit(EquipD CoEquip)
        {
            // Neither overload replaces existing contents; unless SetFirst or SetOpen(false) ran
            // first, the call is ignored without any message.
            if (IsHaveWupin || IsLocked)
            {
                return;
            }
            this.IsHaveWupin = true;

            this._type = CoEquip.Type;
            this._equipd = CoEquip;
            this._cailiaoD = new CailiaoD();

            WupinOB.SetActive(true);
            // Equipment quality colour uses 0.7 alpha while materials use full alpha, and
            // equipment hides the count text.
            IMGPinzhi.color = ZFun.GO.GetColorFromPinzhi(CoEquip.Pinzhi, 0.7f);
            IMGIcon.overrideSprite = Resources.Load<Sprite>(LinS.WupinIcon + CoEquip.PICZKey);
            TCount.gameObject.SetActive(false);
        }
        public void ZInit(CailiaoD CoCailiao)
        {
            if (IsHaveWupin || IsLocked)
            {
                return;
            }
            this.IsHaveWupin = true;

            this._type = CoCailiao.Type;
            this._equipd = new EquipD();
            this._cailiaoD = CoCailiao;

            WupinOB.SetActive(true);
            IMGPinzhi.color = ZFun.GO.GetColorFromPinzhi(CoCailiao.Pinzhi, 1f);
            IMGIcon.overrideSprite = Resources.Load<Sprite>(LinS.WupinIcon + CoCailiao.ZKey);
            TCount.gameObject.SetActive(true);
            TCount.text = CoCailiao.Count.ToString();
        }

        public void RefreshCount()
        {
            // Only the two material types show a count, so equipment slots are left as they are.
            // The count is read from the stored CailiaoD, so a caller changes that object's Count
            // and then calls this.
            if (_type != EnumItemType.Canye && _type != EnumItemType.DiziSuipian)
            {
                return;
            }
            TCount.text = _cailiaoD.Count.ToString();
        }

        public void BtnMe()
        {
            // The click sound plays even when the slot is empty or locked and nothing else
            // happens.
            AudioController.Play("Button1");
            if (!IsHaveWupin || IsLocked)
            {
                return;
            }

            // The slot index is sent with the data so the scene manager knows which slot was
            // clicked.
            if(_type == EnumItemType.DiziSuipian || _type == EnumItemType.Canye)
            {
                SMF.JieshouBtnOnGrid(GridNUm, _cailiaoD);
            }
            else
            {
                SMF.JieshouBtnOnGrid(GridNUm, _equipd);
            }
        }
    }
}
