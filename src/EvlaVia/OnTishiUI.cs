/*
 * Drives three separate notice channels: a scrolling marquee queue, one large notice that closes
 * itself after two seconds, and two timed text queues (Xitong, and every other type) that share
 * one background. Each queue shows its head entry. A tween callback or coroutine removes that head
 * when its time runs out and then shows the next, so while a channel's flag is set, index 0 of its
 * list is the entry on screen. Callers only enqueue, through AddPM, ShowDatishi and Add. Start
 * must run first so that every object begins hidden and the marquee's resting y is read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

namespace EvlaVia
{
    public class OnTishiUI : MonoBehaviour
    {
        SceneManagerFun SMF;

        public GameObject ShowBG;
        public Text ShowText;
        public Text SystemText;
        /// <summary>
        /// Set while this queue's display chain is running. Add starts a chain only when its flag
        /// is false; later entries wait until the running coroutine reaches them.
        /// </summary>
        bool _IsShowPutongIng = false;
        bool _IsShowXitongIng = false;
        List<TupleTishi<string, EnumTishiType>> _TishiCache = new List<TupleTishi<string, EnumTishiType>>();
        List<TupleTishi<string, EnumTishiType>> _SystemCache = new List<TupleTishi<string, EnumTishiType>>();


        public GameObject DaTishiOB;
        public Text DaTishiTextXiao;
        public Text DaTishiTextDa;
        bool _isDatishiIng = false;


        /// <summary>
        /// True from the first PMShow until the queue drains. AddPM starts a new scroll only while
        /// this is false.
        /// </summary>
        bool _isShowPM = false;
        /// <summary>
        /// The marquee's original anchored y, captured in Start. Each scroll resets x but keeps
        /// this same height.
        /// </summary>
        float _pmY = 0;
        public GameObject PMParentOB;
        public GameObject PMShowOne;
        List<TupleTishi<string, int>> _PMCache = new List<TupleTishi<string, int>>();


        void Start()
        {
            ShowText.gameObject.SetActive(false);
            SystemText.gameObject.SetActive(false);
            ShowBG.SetActive(false);

            DaTishiOB.SetActive(false);
            PMParentOB.SetActive(false);

            _pmY = PMShowOne.GetComponent<RectTransform>().anchoredPosition.y;
        }

        #region 跑马系统
        /// <summary>
        /// Hides the marquee only when nothing is queued. It never stops a running tween, so a call
        /// made while entries are still queued does nothing.
        /// </summary>
        public void JCPaoma()
        {
            if(_PMCache.Count <= 0)
            {
                _isShowPM = false;
                PMParentOB.SetActive(false);
            }
        }
        public void AddPM(string CoS, int CoI)
        {
            // Clamps the color code into 1..3, so PMShow always finds one of its three colors: 5
            // becomes 3, and 0 or -2 becomes 1.
            if(CoI > 3)
            {
                CoI = 3;
            }
            if(CoI < 1)
            {
                CoI = 1;
            }
            _PMCache.Add(new TupleTishi<string, int>(CoS,CoI));
            if (!_isShowPM)
            {
                PMShow();
            }
        }
        void PMShow()
        {
            if (_PMCache.Count <= 0)
            {
                return;
            }
            if (!_isShowPM)
            {
                PMParentOB.SetActive(true);
            }
            _isShowPM = true;

            PMShowOne.GetComponent<Text>().text = _PMCache[0].Text;
            // Forces the layout to size the new text now, before the tween starts, instead of
            // waiting for the next layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(PMShowOne.GetComponent<RectTransform>());
            if (_PMCache[0].Type == 1)
            {
                PMShowOne.GetComponent<Text>().color = Color.green;
            }
            if(_PMCache[0].Type == 2)
            {
                PMShowOne.GetComponent<Text>().color = Color.cyan;
            }
            if(_PMCache[0].Type == 3)
            {
                PMShowOne.GetComponent<Text>().color = new Color(255 / 255f, 142 / 255f, 0 / 255f);
            }

            // Each entry starts at x = Screen.width and slides linearly to x = -380 over 7
            // seconds. With a width of 1920 that is 2300 units, about 329 units per second.
            PMShowOne.GetComponent<RectTransform>().anchoredPosition = new Vector2(Screen.width, _pmY);
            PMShowOne.GetComponent<RectTransform>().DOAnchorPosX(-380,7, false).SetEase(Ease.Linear).OnComplete(() => 
            {
                // The finished entry is removed only here, so the queue head stays the visible
                // text for the whole scroll. The next entry then restarts from the right edge.
                _PMCache.RemoveAt(0);
                if(_PMCache.Count > 0)
                {
                    PMShow();
                }
                else
                {
                    _isShowPM = false;
                    PMParentOB.SetActive(false);
                }
            });
        }
        #endregion

        #region 大提示
        public void ShowDatishi(string CoDaS, string CoXiaoS)
        {
            // A request that arrives while a large notice is open is dropped, not queued.
            if (_isDatishiIng)
            {
                return;
            }

            _isDatishiIng = true;
            DaTishiTextDa.text = CoDaS;
            // The literal "None" hides the smaller line instead of showing that text.
            if (CoXiaoS == "None")
            {
                DaTishiTextXiao.gameObject.SetActive(false);
            }
            else
            {
                DaTishiTextXiao.text = CoXiaoS;
                DaTishiTextXiao.gameObject.SetActive(true);
            }
            DaTishiOB.SetActive(true);
            StartCoroutine(IECloseDatishi());
        }
        /// <summary>
        /// Closes after two seconds and clears the busy flag so the next ShowDatishi is accepted.
        /// </summary>
        IEnumerator IECloseDatishi()
        {
            yield return new WaitForSeconds(2);
            DaTishiOB.SetActive(false);
            _isDatishiIng = false;
        }
        #endregion

        #region 系统和普通
        public void Add(string CoS, EnumTishiType CoT)
        {
            // Xitong entries get their own queue and color. Every other type shares the ordinary
            // queue, so both can show at once over the one background.
            if (CoT == EnumTishiType.Xitong)
            {
                _SystemCache.Add(new TupleTishi<string, EnumTishiType>(CoS,CoT));
                // Hides the ordinary line only when its chain is idle, so a running ordinary entry
                // stays visible beside the new system one.
                if (!_IsShowPutongIng)
                {
                    ShowText.gameObject.SetActive(false);
                }
                if (!_IsShowXitongIng)
                {
                    ShowSystem();
                }
            }
            else
            {
                _TishiCache.Add(new TupleTishi<string, EnumTishiType>(CoS, CoT));
                if (!_IsShowXitongIng)
                {
                    SystemText.gameObject.SetActive(false);
                }
                if (!_IsShowPutongIng)
                {
                    ShowPutong();
                }
            }
        }


        void ShowPutong()
        {
            if(_TishiCache.Count <= 0)
            {
                return;
            }
            // The background is switched on whenever either chain is idle. It is switched off only
            // when a chain ends while the other flag is already clear.
            if(!_IsShowXitongIng || !_IsShowPutongIng)
            {
                ShowBG.SetActive(true);
            }
            _IsShowPutongIng = true;
            ShowText.gameObject.SetActive(true);
            ShowText.text = _TishiCache[0].Text;
            // Only Putong and Zhongyao set a color here; any other type keeps the text's last
            // color.
            switch (_TishiCache[0].Type)
            {
                case EnumTishiType.Putong:
                    ShowText.color = Color.green;
                    break;
                case EnumTishiType.Zhongyao:
                    ShowText.color = Color.cyan;
                    break;
            }

            // The type is passed along so the coroutine knows how long this entry stays on screen.
            StartCoroutine(IENext(_TishiCache[0].Type));
        }
        IEnumerator IENext(EnumTishiType CoT)
        {
            float _time = 0;
            // Putong stays 2 seconds and Zhongyao 4. Any other type leaves _time at 0, so its
            // entry is removed after a zero-second wait.
            switch (CoT)
            {
                case EnumTishiType.Putong:
                    _time = 2;
                    break;
                case EnumTishiType.Zhongyao:
                    _time = 4;
                    break;
            }
            yield return new WaitForSeconds(_time);
            // Removes the entry that was on screen; ShowPutong then shows the new head and starts
            // another wait.
            _TishiCache.RemoveAt(0);
            if(_TishiCache.Count > 0)
            {
                ShowPutong();
            }
            else
            {
                ShowText.gameObject.SetActive(false);
                _IsShowPutongIng = false;
                // The shared background stays up while the system chain is still running.
                if (!_IsShowXitongIng)
                {
                    ShowBG.SetActive(false);
                }
            }
        }



        void ShowSystem()
        {
            if(_SystemCache.Count <= 0)
            {
                return;
            }
            if (!_IsShowXitongIng || !_IsShowPutongIng)
            {
                ShowBG.SetActive(true);
            }
            _IsShowXitongIng = true;
            SystemText.gameObject.SetActive(true);
            SystemText.text = _SystemCache[0].Text;
            // System entries always use this one color, (255, 32, 100) on a 0..255 scale.
            SystemText.color = new Color(255 / 255f, 32 / 255f, 100 / 255f);
            StartCoroutine(IESystemNext());
        }
        IEnumerator IESystemNext()
        {
            // Each system entry stays three seconds, whatever its type.
            yield return new WaitForSeconds(3);
            _SystemCache.RemoveAt(0);
            if (_SystemCache.Count > 0)
            {
                ShowSystem();
            }
            else
            {
                SystemText.gameObject.SetActive(false);
                _IsShowXitongIng = false;
                if (!_IsShowPutongIng)
                {
                    ShowBG.SetActive(false);
                }
            }
        }
        #endregion
    }
}
