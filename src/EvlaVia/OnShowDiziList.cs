/*
 * Fills a list panel with one row per RenD, cloning the TempDiziListOne template under
 * DiziListContentTS and handing each clone its record through OnTempDiziListOne.ZInit. ZInit
 * clears earlier rows before building new ones, so the same panel can be filled again; the close
 * button only hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace EvlaVia
{
    public class OnShowDiziList : MonoBehaviour
    {
        #region 数据部分

        public Text DiziListTitle; //弟子列表标题

        public Transform DiziListContentTS; //弟子列表Transform

        public GameObject TempDiziListOne; //弟子列表子模板

        public GameObject NoDiziOB; //无弟子

        #endregion

        #region 方法部分

        /// <summary>
        /// 关闭弟子列表
        /// </summary>
        public void BtnCloseDiziListShow()
        {
            AudioController.Play("Button1");
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="CoList"></param>
        /// <param name="CoTitle"></param>
        /// <param name="CoIsChoose"></param>
        public void ZInit(List<RenD> CoList, string CoTitle, bool CoIsChoose, bool CoIsAddPlayer)
        {
            DiziListTitle.text = CoTitle;

            ZFun.GO.ClearZiOB(DiziListContentTS);

            // The placeholder appears only when no row would be built, that is with CoIsAddPlayer
            // false and an empty list; the clearing above has already run, so rows from a previous
            // call are gone here too.
            if (CoIsAddPlayer == false && CoList.Count <= 0)
            {
                //无弟子
                NoDiziOB.SetActive(true);
                return;
            }

            NoDiziOB.SetActive(false);

            // The player row is built before the loop, so it sits first under the content
            // transform, above every list entry.
            if (CoIsAddPlayer == true)
            {
                GameObject NowOB = Instantiate(TempDiziListOne);
                NowOB.SetActive(true);
                NowOB.transform.SetParent(DiziListContentTS);
                NowOB.GetComponent<OnTempDiziListOne>().ZInit(RenFun.PlayerD, CoIsChoose);
            }

            for (int i = 0; i < CoList.Count; i++)
            {
                GameObject NowOB = Instantiate(TempDiziListOne);
                NowOB.SetActive(true);
                NowOB.transform.SetParent(DiziListContentTS);
                NowOB.GetComponent<OnTempDiziListOne>().ZInit(CoList[i], CoIsChoose);
            }
        }
        #endregion
    }
}
