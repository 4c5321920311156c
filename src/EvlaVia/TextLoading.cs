/*
 * Animates a wait message by adding a dot every 0.5s. The base text is 6 characters, so it grows
 * to 7, 8 and 9 and resets once the length passes 9, showing at most three dots. OnEnable puts the
 * base text back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using LitJson;

namespace EvlaVia
{
    public class TextLoading : MonoBehaviour
    {
        Text _text;
        float _time;

        void Awake()
        {
            _text = GetComponent<Text>();
        }

        void Update()
        {
            _time += Time.deltaTime;
            if(_time > 0.5f)
            {
                // The timer goes back to 0 rather than down by 0.5, so time past 0.5s in that
                // frame is dropped.
                _time = 0;
                _text.text = _text.text + ".";
                if(_text.text.Length > 9)
                {
                    _text.text = "客官，请稍等";
                }
            }
        }

        void OnEnable()
        {
            _text.text = "客官，请稍等";
        }
    }
}
