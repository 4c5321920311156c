/*
 * Handles one clickable location on the map. When it is marked as the current location it changes
 * colour and sends its name, description and list of people to the Jianghu controller. If it is a
 * task point it also triggers the task check. Clicking a different button asks the parent
 * OnJHContent to move the marker there, if the button is close enough. The button expects its
 * grandparent transform to carry OnJHContent, and the one flagged IsMeOrigin registers itself
 * there as the current location when enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace EvlaVia
{
    public class OnJHLuBtn : MonoBehaviour
    {
        private SceneManagerFun SMF;

        public bool IsMeOrigin;
        public string MeDescription;
        public List<string> MeRenSList;
        public bool IsMeTaskDian;

        private OnJHContent _meOnJHContent;
        [HideInInspector]
        public RectTransform _meRect;
        private Image _meImage;
        private bool _isMeHere = false;

        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            _meImage = GetComponent<Image>();
            // Assumes the button sits two levels below the content object.
            _meOnJHContent = transform.parent.parent.GetComponent<OnJHContent>();
            _meRect = GetComponent<RectTransform>();
        }

        void OnEnable()
        {
            if (IsMeOrigin)
            {
                SetMeHere(true);
                _meOnJHContent.NowOnJHLuBtn = this;
            }
            else
            {
                SetMeHere(false);
            }
        }

        /// <summary>
        /// OnJHContent also calls this after a move, to unmark the old location and mark the new
        /// one. The name shown comes from the first child Text. Unmarking only recolours; the info
        /// and task calls happen only when marking.
        /// </summary>
        public void SetMeHere(bool CoIsHere)
        {
            if (CoIsHere == true)
            {
                _meImage.color = new Color(0.25490198f, 0.26666668f, 0.48235294f);
            }
            else
            {
                _meImage.color = new Color(0.2f, 0.18431373f, 0.23921569f);
            }
            _isMeHere = CoIsHere;

            if(CoIsHere == true)
            {
                SMF.Jianghu.ShowDidianInfo(GetComponentInChildren<Text>().text, MeDescription, MeRenSList);
            }
            if(CoIsHere == true && IsMeTaskDian == true)
            {
                SMF.Jianghu.JieshouShiliTaskChufa();
            }
        }

        public void BtnMe()
        {
            AudioController.Play("Button2");

            // Clicking the current location does nothing beyond the sound.
            if(_isMeHere == true)
            {
                return;
            }

            Vector2 RenPosV2 = _meOnJHContent.RenIconRect.anchoredPosition;
            Vector2 MePosV2 = _meRect.anchoredPosition;

            float DistanceX = 0f;
            float DistanceY = 0f;
            // Both branch pairs compute the gap on each axis as an absolute difference.
            if (RenPosV2.x > MePosV2.x)
            {
                DistanceX = RenPosV2.x - MePosV2.x;
            }
            else
            {
                DistanceX = MePosV2.x - RenPosV2.x;
            }
            if (RenPosV2.y > MePosV2.y)
            {
                DistanceY = RenPosV2.y - MePosV2.y;
            }
            else
            {
                DistanceY = MePosV2.y - RenPosV2.y;
            }

            // && binds tighter than ||, so a move is refused when the horizontal gap exceeds 300,
            // the vertical gap exceeds 150, or both gaps exceed 50. E.g. 200 across and 0 down is
            // allowed, while 60 across and 60 down is refused, so only nearly straight horizontal
            // or vertical neighbours are reachable.
            if (DistanceX > 300 || DistanceY > 150 || DistanceX > 50 && DistanceY > 50)
            {
                return;
            }

            _meOnJHContent.RenMoveTo(_meRect.anchoredPosition, this);
        }
    }
}
