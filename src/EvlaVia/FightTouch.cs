/*
 * Runs a timed tap challenge on a UI panel. ZInit turns a difficulty from 1 to 10 into counts of
 * green and red icons, empties every slot in WeizhiList, and puts each icon in its own randomly
 * chosen slot. Tapped icons call back into JieshouLv or JieshouRed, which report success or
 * failure to the FightScene held by SceneManagerFun and then hide the panel. A 4-second slider
 * tween fails the challenge if it runs out first, so each result path kills that tween before
 * hiding. ZInit and the callbacks rely on the SceneManagerFun that Awake looks up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace EvlaVia
{
    public class FightTouch : MonoBehaviour
    {
        private SceneManagerFun SMF;
        public FightScene FightScene;
        public Camera UICamera;

        public List<Transform> WeizhiList;
        public GameObject LvOB;
        public GameObject RedOB;
        public GameObject FTXLvOB;
        public GameObject FTXRedOB;
        public Text TRenGongName;
        public Text TJinengName;
        public Text TJuezhaoName;
        /// <summary>
        /// Slot indexes already used in the current round. ZInit empties it at the start, so
        /// GetWeizhiI can hand out the same slots again in the next round.
        /// </summary>
        private List<int> HaveChoose = new List<int>();
        private int _lvCount;
        private int _redCount;
        public Slider SliderTime;

        /// <summary>
        /// Green icons tapped so far in this round. ZInit resets it to 0, and JieshouLv compares it
        /// against _lvCount.
        /// </summary>
        private int _huaLvCount;
        private Tweener SliderTween;

        private void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }
        public void ZInit(int CoNandu, string CoRenName, string CoJinengName, string CoJuezhaoName)
        {
            // Any difficulty outside 1 to 10 matches no case, so the counts from the previous call
            // stay in place, or zero on first use.
            switch (CoNandu)
            {
                case 1:
                case 2:
                case 3:
                    _lvCount = 2;
                    _redCount = 0;
                    break;
                case 4:
                    _lvCount = 3;
                    _redCount = 1;
                    break;
                case 5:
                    _lvCount = 4;
                    _redCount = 1;
                    break;
                case 6:
                    _lvCount = 5;
                    _redCount = 2;
                    break;
                case 7:
                    _lvCount = 6;
                    _redCount = 2;
                    break;
                case 8:
                    _lvCount = 6;
                    _redCount = 3;
                    break;
                case 9:
                    _lvCount = 7;
                    _redCount = 3;
                    break;
                case 10:
                    _lvCount = 7;
                    _redCount = 4;
                    break;
            }
            HaveChoose.Clear();
            TRenGongName.text = CoRenName;
            TJinengName.text = CoJinengName;
            TJuezhaoName.text = CoJuezhaoName;


            int nowI = 0;
            _huaLvCount = 0;
            // Icons left from the previous round are removed first, so each slot holds at most one
            // new icon.
            for (int i = 0; i < WeizhiList.Count; i++)
            {
                if (WeizhiList[i].childCount > 0)
                {
                    ZFun.GO.ClearZiOB(WeizhiList[i]);
                }
            }

            //lvOB
            for (int i = 0; i < _lvCount; i++)
            {
                nowI = GetWeizhiI();
                //create
                GameObject iconOB = Instantiate(LvOB, WeizhiList[nowI]);
                iconOB.SetActive(true);
                iconOB.GetComponent<RectTransform>().localPosition = Vector3.zero;
                iconOB.GetComponent<OnFightTouchIcon>().ZInit(this, WeizhiList[nowI]);

            }
            for (int i = 0; i < _redCount; i++)
            {
                nowI = GetWeizhiI();
                //create
                GameObject iconOB = Instantiate(RedOB, WeizhiList[nowI]);
                iconOB.SetActive(true);
                iconOB.GetComponent<RectTransform>().localPosition = Vector3.zero;
                iconOB.GetComponent<OnFightTouchIcon>().ZInit(this, WeizhiList[nowI]);
            }

            SliderInit();
        }

        /// <summary>
        /// Draws random slots until one not in HaveChoose turns up, then records it. The loop exits
        /// only on an unused index, so _lvCount + _redCount must not be larger than
        /// WeizhiList.Count; difficulty 10 needs 11 slots.
        /// </summary>
        private int GetWeizhiI()
        {
            int weizhiI = 0;
            do
            {
                // The int overload excludes the upper bound, so indexes run from 0 to Count - 1.
                weizhiI = UnityEngine.Random.Range(0, WeizhiList.Count);
            } while (HaveChoose.Contains(weizhiI));
            HaveChoose.Add(weizhiI);
            return weizhiI;
        }

        #region 操作
        public void JieshouRed()
        {
            SMF.FightScene.JieshouHuatuFail();
            // Killing the tween stops its OnComplete from running, so failure is not reported a
            // second time.
            SliderTween.Kill();
            gameObject.SetActive(false);
        }
        public void JieshouLv()
        {
            _huaLvCount++;
            // At difficulties 1 to 3, _lvCount is 2, so the second green tap succeeds; red icons
            // only need to be left alone.
            if (_huaLvCount >= _lvCount)
            {
                SMF.FightScene.JieshouHuatuOK();
                SliderTween.Kill();
                gameObject.SetActive(false);
            }
        }
        #endregion
        #region slider
        private void SliderInit()
        {
            // The slider moves from 10 to 0 over 4 seconds at a linear rate, which is 2.5 per
            // second. maxValue sets only the scale, not the duration.
            SliderTime.maxValue = 10f;
            SliderTime.value = 10f;
            SliderTween = SliderTime.DOValue(0, 4f).SetEase(Ease.Linear).OnComplete(() =>
               {
                   SMF.FightScene.JieshouHuatuFail();
                   gameObject.SetActive(false);
               });
        }
        #endregion
    }
}
