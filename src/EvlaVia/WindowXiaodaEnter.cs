/*
 * Pops a window in by setting its scale to 0.7 and tweening to 1 over 0.5s on each enable. Awake
 * and OnDisable also set 0.7, so the next enable starts from the small size.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using LitJson;

namespace EvlaVia
{
    public class WindowXiaodaEnter : MonoBehaviour
    {
        void Awake()
        {
            transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }

        void OnEnable()
        {
            transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            transform.DOScale(1f, 0.5f);
        }

        void OnDisable()
        {
            transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
    }
}
