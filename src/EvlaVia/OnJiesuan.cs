/*
 * Shows a result panel with a background figure, optional description text, a list of changed
 * values, and any equipment or materials gained. ZInit both shows and grants the rewards, so each
 * call adds the given items to the player's stores. BtnCloseJiesuan refreshes the scene manager's
 * disciple choice and hides the panel. The component registers itself on the scene manager in
 * Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EvlaVia
{
    public class OnJiesuan : MonoBehaviour
    {
        private SceneManagerFun SMF;

        public GameObject JiesuanOB;
        public UnityEngine.UI.Image BGRen;
        public UnityEngine.UI.Text TDescription;
        public List<GameObject> JiesuanOneList;
        public GameObject WupinPanelOB;
        public Transform WupinParentTS;
        public GameObject TempJiesuanWupinOne;
        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            SMF.OnJiesuan = this;
        }

        /// <summary>
        /// The description "None" acts as a marker that hides the text. Rows are taken by index
        /// from JiesuanOneList, so CoTList must not be longer than that list. Each row shows To
        /// minus First, e.g. 5 to 8 shows 3.
        /// </summary>
        public void ZInit(List<TupleJiesuan<string,int,int,bool>> CoTList, string CoDescription = "None", EnumJiesuanRen CoBGRen = EnumJiesuanRen.NanPutong, List<EquipD> CoEquipList = null, List<CailiaoD> CoCailiaoDList = null)
        {
            JiesuanOB.SetActive(true);
            BGRen.overrideSprite = Resources.Load<Sprite>(LinS.JiesuanBGRenIcon + CoBGRen.ToString());
            if (CoDescription == "None")
            {
                TDescription.gameObject.SetActive(false);
            }
            else
            {
                TDescription.gameObject.SetActive(true);
                TDescription.text = CoDescription;
            }

            // All rows are hidden first so rows from an earlier call don't stay visible.
            foreach (GameObject _go in JiesuanOneList)
            {
                _go.SetActive(false);
            }
            if (CoTList != null)
            {
                for (int i = 0; i < CoTList.Count; i++)
                {
                    JiesuanOneList[i].SetActive(true);
                    int changeNum = CoTList[i].To - CoTList[i].First;
                    JiesuanOneList[i].GetComponent<OnTempJisuanOne>().ZInit(CoTList[i].Name, changeNum, CoTList[i].IsJinsheng);
                }
            }

            // The item panel appears only if at least one item list is non-empty; old item icons
            // are cleared either way.
            WupinPanelOB.SetActive(false);
            ZFun.GO.ClearZiOB(WupinParentTS);

            if (CoEquipList != null && CoEquipList.Count > 0)
            {
                WupinPanelOB.SetActive(true);
                for (int i = 0; i < CoEquipList.Count; i++)
                {
                    GameObject EquipOB = Instantiate(TempJiesuanWupinOne, this.WupinParentTS);
                    EquipOB.SetActive(true);
                    EquipOB.GetComponent<TempJiesuanWupinOne>().ZInit(CoEquipList[i]);
                    // Each item is both added to LinS.EquipList and passed to SMF.AddEquip.
                    LinS.EquipList.Add(CoEquipList[i]);
                    SMF.AddEquip(CoEquipList[i]);
                }
            }
            if (CoCailiaoDList != null && CoCailiaoDList.Count > 0)
            {
                WupinPanelOB.SetActive(true);
                for (int i = 0; i < CoCailiaoDList.Count; i++)
                {
                    GameObject CailiaoOB = Instantiate(TempJiesuanWupinOne, this.WupinParentTS);
                    CailiaoOB.SetActive(true);
                    CailiaoOB.GetComponent<TempJiesuanWupinOne>().ZInit(CoCailiaoDList[i]);
                    // Only Canye and DiziSuipian materials are credited here, to the Cangjingge
                    // and Yingxiongp collections by ValueZKey and Count; other material types are
                    // only shown.
                    if (CoCailiaoDList[i].Type == EnumItemType.Canye)
                    {
                        ZFun.GO.CangjinggeAdd(CoCailiaoDList[i].ValueZKey, CoCailiaoDList[i].Count);
                    }
                    if (CoCailiaoDList[i].Type == EnumItemType.DiziSuipian)
                    {
                        ZFun.GO.YingxiongpAdd(CoCailiaoDList[i].ValueZKey, CoCailiaoDList[i].Count);
                    }
                }
            }
        }

        public void BtnCloseJiesuan()
        {
            AudioController.Play("Button1");
            // The disciple choice is refreshed before the panel closes.
            SMF.RefreshChooseDizi();
            JiesuanOB.SetActive(false);
        }
    }
}
