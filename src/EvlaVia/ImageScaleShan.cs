/*
 * Repeats a shrink from scale 1 to 0.85 over 0.9s, snapping back to 1 after each pass while
 * active. OnEnable kills the old loop and resets the scale first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using LitJson;

namespace EvlaVia
{
    public class ImageScaleShan : MonoBehaviour
    {
        void OnEnable()
        {
            transform.DOKill();
            transform.localScale = Vector3.one;
            FTXFun();
        }

        void FTXFun()
        {
            if (gameObject.activeSelf)
            {
                transform.DOScale(0.85f, 0.9f).OnComplete(delegate
                {
                    transform.localScale = Vector3.one;
                    FTXFun();
                });
            }
        }
    }
}
