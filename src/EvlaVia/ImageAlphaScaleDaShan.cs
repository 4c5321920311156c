using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using LitJson;

namespace EvlaVia
{
    /// <summary>
    /// Looping pulse: fades to 0.15 alpha while growing to 1.5x over 1.8s, then snaps back and
    /// repeats.
    /// </summary>
    public class ImageAlphaScaleDaShan : MonoBehaviour
    {
        private Image _meImage;

        void Awake()
        {
            _meImage = GetComponent<Image>();
        }

        void OnEnable()
        {
            // Reset first so re-enabling starts from full size and opacity, not from wherever the
            // last tween stopped, and a loop still running from before is killed.
            transform.DOKill();
            _meImage.DOKill();
            transform.localScale = Vector3.one;
            _meImage.color = Color.white;
            FTXFun();
        }

        void FTXFun()
        {
            if (gameObject.activeSelf)
            {
                _meImage.DOFade(0.15f, 1.8f);
                // The fade has no callback. The scale tween of equal length drives the loop, which
                // keeps the two in step.
                transform.DOScale(1.5f, 1.8f).OnComplete(delegate
                {
                    transform.localScale = Vector3.one;
                    _meImage.color = Color.white;
                    FTXFun();
                });
            }
        }
    }
}
