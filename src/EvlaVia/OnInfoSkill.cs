/*
 * Shows the CangjinggeList collection as pages of up to 20 entries, plus an overall completion
 * percentage. Each OnEnable resets to the first page. The half-open window from _startI up to but
 * not including _overI picks which entries ShowPage builds from a template row. The next and
 * previous buttons shift this window by 20 and clamp it to the list size. Clicks on a row come
 * back through JieshouSkillBtn and go on to the scene manager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnInfoSkill : MonoBehaviour
    {
        private SceneManagerFun SMF;

        public Text TWanchengdu;
        public Transform ParentTS;
        public GameObject TempSkillOne;
        public Text TPageI;
        /// <summary>
        /// _startI is inclusive and _overI exclusive; _overI is kept no larger than the list count.
        /// </summary>
        private int _startI;
        private int _overI;

        void OnEnable()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            ZInit();
            // Completion counts entries whose Count is -1 and divides by the fixed 235 in floating
            // point; e.g. 47 such entries give 0.2, shown as 20%. The result is capped at 98.
            // Anything that truncates to 0, an empty list included, shows a fixed
            // less-than-one-percent text.
            float NumF = 0;
            for (int i = 0; i < LinS.CangjinggeList.Count; i++)
            {
                if(LinS.CangjinggeList[i].Count == -1)
                {
                    NumF++;
                }
            }
            NumF = NumF / 235;
            int NumInt = (int)(NumF * 100);
            if(NumInt > 98)
            {
                NumInt = 98;
            }
            if(NumInt <= 0)
            {
                TWanchengdu.text = "不到1%";
            }
            else
            {
                TWanchengdu.text = NumInt + "%";
            }
        }

        private void ZInit()
        {
            _startI = 0;
            if (LinS.CangjinggeList.Count > 20)
            {
                _overI = 20;
            }
            else
            {
                _overI = LinS.CangjinggeList.Count;
            }

            ShowPage();
        }

        public void BtnCloseMe()
        {
            AudioController.Play("Button2");
            gameObject.SetActive(false);
        }

        private void ShowPage()
        {
            // Old rows are removed first so pages don't pile up.
            ZFun.GO.ClearZiOB(ParentTS);
            for (int i = _startI; i < _overI; i++)
            {
                GameObject SkillOB = Instantiate(TempSkillOne, this.ParentTS);
                SkillOB.SetActive(true);
                SkillOB.GetComponent<TempInfoSkillOne>().ZInit(LinS.CangjinggeList[i].Data, this, LinS.CangjinggeList[i].Count);
            }
            // The page number comes from the start index, e.g. _startI 40 gives 40 / 20 + 1 = page
            // 3.
            int NumInt = _startI / 20 + 1;
            TPageI.text = "第" + NumInt + "页";
        }

        public void JieshouSkillBtn(SkillD CoD)
        {
            SMF.ShowSkill(CoD, false);
        }

        public void BtnNextPage()
        {
            AudioController.Play("Button2");
            // With 45 entries the windows run 0-20, 20-40 and 40-45; on the last window this check
            // stops any further move.
            if (_overI >= LinS.CangjinggeList.Count)
            {
                SMF.ShowTishi("已经是最后一页了", EnumTishiType.Xitong);

                return;
            }
            _startI = _overI;
            _overI += 20;
            if (LinS.CangjinggeList.Count < _overI)
            {
                _overI = LinS.CangjinggeList.Count;
            }

            ShowPage();
        }

        public void BtnLastPage()
        {
            AudioController.Play("Button2");
            if (_startI <= 0)
            {
                SMF.ShowTishi("已经是最前页了", EnumTishiType.Xitong);

                return;
            }
            // Going back from 40-45 gives _startI 20 and then _overI 40, so the window is rebuilt
            // from its start, not from its old end.
            _startI -= 20;
            if (_startI < 0)
            {
                _startI = 0;
            }
            _overI = _startI + 20;
            if (LinS.CangjinggeList.Count < _overI)
            {
                _overI = LinS.CangjinggeList.Count;
            }

            ShowPage();
        }
    }
}
