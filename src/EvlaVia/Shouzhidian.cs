using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using LitJson;

namespace EvlaVia
{
    /// <summary>
    /// Looping shrink to 0.8x over 0.7s, then snap back and repeat.
    /// </summary>
    public class Shouzhidian : MonoBehaviour
    {
        void OnEnable()
        {
            // Restart from full size on each enable, without the loop left from before.
            transform.DOKill();
            transform.localScale = Vector3.one;
            AniAction();
        }

        void AniAction()
        {
            transform.DOScale(0.8f, 0.7f).OnComplete(delegate
            {
                transform.localScale = Vector3.one;
                AniAction();
            });
        }
    }
}
