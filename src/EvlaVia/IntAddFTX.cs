/*
 * ZInit shows the start value, then the Change coroutine adds an integer step three times, 0.2s
 * apart, and finally writes the exact target. For 0 to 10 the step is 10/3 = 3, showing 3, 6, 9,
 * then 10. For 10 to 0 the step is -3, showing 7, 4, 1, then 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using LitJson;

namespace EvlaVia
{
    /// <summary>
    /// Counts a Text up or down from one integer to another in _changeCount steps, 0.2s apart.
    /// </summary>
    public class IntAddFTX : MonoBehaviour
    {
        private int _changeCount = 3;

        Text _meText;

        private int _first;
        private int _to;
        private int _result;

        void Awake()
        {
            _meText = GetComponent<Text>();
        }

        void OnEnable()
        {
            // Cleared on enable so an old number isn't shown before ZInit is called.
            _meText.text = string.Empty;
        }

        public void ZInit(int CoFirst, int CoTo)
        {
            _first = CoFirst;
            _to = CoTo;
            _meText.text = _first.ToString();
            StartCoroutine(Change());
        }

        private IEnumerator Change()
        {
            // Integer division truncates toward zero, so when the gap is smaller than _changeCount
            // the step is 0 and the value sits still until the final line.
            int delta = (_to - _first) / _changeCount;
            _result = _first;
            for (int i = 0; i < _changeCount; i++)
            {
                _result += delta;
                GetComponent<Text>().text = _result.ToString();
                yield return new WaitForSeconds(0.2f);
            }
            // The last write makes up the remainder lost to division, so the text always ends on
            // _to.
            GetComponent<Text>().text = _to.ToString();
            StopCoroutine(Change());
        }
    }
}
