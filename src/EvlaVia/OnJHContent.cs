/*
 * Pans a scrolling map to follow the player's marker and animates the marker between location
 * buttons with DOTween. Panning moves the content to the negation of the marker's position.
 * _isRenMoving blocks a new move while one is running, and _isCanFanhui blocks a pan during a move
 * or during another pan. NowOnJHLuBtn holds the current location button, and OnJHLuBtn calls
 * RenMoveTo when a button within reach is clicked.
 */
using UnityEngine;
using DG.Tweening;

namespace EvlaVia
{
    public class OnJHContent : MonoBehaviour
    {
        private SceneManagerFun SMF;
        public RectTransform RenIconRect;
        public OnJHLuBtn OriginJHBtn;

        private RectTransform _meRect;

        [HideInInspector]
        public OnJHLuBtn NowOnJHLuBtn;
        private bool _isRenMoving;
        private bool _isCanFanhui = true;

        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
            _meRect = GetComponent<RectTransform>();
        }

        /// <summary>
        /// Registers itself on the Jianghu controller each time it is enabled. While
        /// LinS.IsJishaFight is set, and the remembered button has a non-empty description, the
        /// marker goes back onto that button and the content jumps to it at once. Otherwise marker
        /// and content both reset to zero.
        /// </summary>
        void OnEnable()
        {
            SMF.Jianghu.OnJHContent = this;
            if (LinS.IsJishaFight && NowOnJHLuBtn != null && NowOnJHLuBtn.MeDescription.Length > 0)
            {
                RenIconRect.anchoredPosition = NowOnJHLuBtn._meRect.anchoredPosition;
                _meRect.anchoredPosition = new Vector3(-RenIconRect.anchoredPosition.x, -RenIconRect.anchoredPosition.y);
                NowOnJHLuBtn.SetMeHere(true);
            }
            else
            {
                _meRect.anchoredPosition = Vector2.zero;
                RenIconRect.anchoredPosition = Vector2.zero;
            }
        }

        public void FanhuiToRen()
        {
            if(_isCanFanhui == false)
            {
                return;
            }
            // Stays false until the 0.4 second pan completes, so repeated calls during a pan are
            // ignored.
            _isCanFanhui = false;
            Vector2 PosV2 = new Vector3(-RenIconRect.anchoredPosition.x, -RenIconRect.anchoredPosition.y);
            _meRect.DOAnchorPos(PosV2, 0.4f).OnComplete(() =>
            {
                _isCanFanhui = true;
            });
        }

        public void RenMoveTo(Vector2 CoV,OnJHLuBtn CoBtn)
        {
            if (_isRenMoving)
            {
                return;
            }
            // Panning is blocked while the marker travels, so FanhuiToRen can't start a pan toward
            // a position that is about to change.
            _isCanFanhui = false;
            _isRenMoving = true;

            RenIconRect.DOAnchorPos(CoV, 0.6f).OnComplete(() =>
            {
                // The flag is set back to true before FanhuiToRen runs; otherwise FanhuiToRen
                // would return at once and the view would not follow the marker. The old button is
                // unmarked before NowOnJHLuBtn is replaced, and marking the new one shows its
                // location info.
                _isCanFanhui= true;
                FanhuiToRen();
                _isRenMoving = false;
                NowOnJHLuBtn.SetMeHere(false);
                NowOnJHLuBtn = CoBtn;
                NowOnJHLuBtn.SetMeHere(true);
            });
        }
    }
}
