/*
 * Pulses an Image by fading its alpha from 1 to 0.6 over 1.2s, snapping back to white and
 * repeating while the object is active. OnEnable kills any earlier tween and resets the color so
 * each enable starts fresh.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using LitJson;

namespace EvlaVia
{
    public class ImageAlphaShan : MonoBehaviour
    {
        private Image _meImage;

        void Awake()
        {
            _meImage = GetComponent<Image>();
        }

        void OnEnable()
        {
            _meImage.DOKill();
            _meImage.color = Color.white;
            FTXFun();
        }

        void FTXFun()
        {
            if (gameObject.activeSelf)
            {
                _meImage.DOFade(0.6f, 1.2f).OnComplete(delegate
                {
                    _meImage.color = Color.white;
                    FTXFun();
                });
            }
        }
    }
}
