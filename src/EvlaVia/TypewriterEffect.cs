/*
 * Shows a string on a UI Text one character at a time. ZInit stores the target text and resets the
 * counters. Each Update then shows one more character per whole Jiange interval that has passed.
 * After the last character it stops and calls the nearest OnNewDay, or else OnZhuanshi, among its
 * parents.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    /// <summary>
    /// 打字机效果：把文字一个一个打出来，打完后通知所在的界面（OnNewDay / OnZhuanshi）。
    /// </summary>
    public class TypewriterEffect : MonoBehaviour
    {
        /// <summary>
        /// 显示的文字；未设置时取本物体上的 Text。
        /// </summary>
        public Text MeText;
        /// <summary>
        /// 每个字的间隔秒数。
        /// </summary>
        public float Jiange = 0.08f;

        /// <summary>
        /// The target text, how many characters are shown, the time carried toward the next
        /// character, and whether typing is running; ZInit resets all four.
        /// </summary>
        string _mubiaoS = string.Empty;
        int _num;
        float _time;
        bool _isDaziIng;

        /// <summary>
        /// 打出给定的文字。
        /// </summary>
        public void ZInit(string CoS)
        {
            if (MeText == null)
            {
                MeText = GetComponent<Text>();
            }
            _mubiaoS = CoS ?? string.Empty;
            _num = 0;
            _time = 0;
            MeText.text = string.Empty;
            _isDaziIng = true;
            // 自身需激活，Update 才会走
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 打出 Text 里原有的文字。
        /// </summary>
        public void ZInit()
        {
            if (MeText == null)
            {
                MeText = GetComponent<Text>();
            }
            ZInit(MeText.text);
        }

        void Update()
        {
            if (!_isDaziIng)
            {
                return;
            }
            _time += Time.deltaTime;
            // Several characters can appear in one frame. With Jiange 0.08 and a 0.2 s frame, two
            // are added and 0.04 s carries over. With Jiange 0 the whole text appears at once.
            while (_time >= Jiange && _num < _mubiaoS.Length)
            {
                _time -= Jiange;
                _num++;
            }
            MeText.text = _mubiaoS.Substring(0, _num);
            if (_num >= _mubiaoS.Length)
            {
                // The flag is cleared before Wancheng so the callback runs only once; an empty
                // text finishes on the first Update.
                _isDaziIng = false;
                Wancheng();
            }
        }

        //打完，交给所在界面
        void Wancheng()
        {
            // GetComponentInParent also checks this object. OnNewDay wins when both are present;
            // with neither, nothing is called.
            OnNewDay newDay = GetComponentInParent<OnNewDay>();
            if (newDay != null)
            {
                newDay.GetFirstShowOver();
                return;
            }
            OnZhuanshi zhuanshi = GetComponentInParent<OnZhuanshi>();
            if (zhuanshi != null)
            {
                zhuanshi.GetZSShowOK();
            }
        }
    }
}
