/*
 * Handles a tap on one icon created by FightTouch. ZInit links the icon to the panel and its slot.
 * BtnMe plays a sound, spawns a green or red hit effect in that slot, reports the tap to
 * FightTouch and destroys the icon.
 */
using UnityEngine;

namespace EvlaVia
{
    public class OnFightTouchIcon : MonoBehaviour
    {
        [HideInInspector]
        public FightTouch MeFightTouch;
        [HideInInspector]
        public Transform MeParentTS;

        /// <summary>
        /// Set on the prefab; true marks the red icon that fails the challenge when tapped.
        /// </summary>
        public bool IsNoTouch;//true代表red
        private bool _isZhunbeiOK;

        public void ZInit(FightTouch CoFightTouch, Transform CoPTS)
        {
            MeFightTouch = CoFightTouch;
            MeParentTS = CoPTS;
            _isZhunbeiOK = true;
        }
        public void BtnMe()
        {
            // _isZhunbeiOK stays false until ZInit runs and is cleared on the first tap. A second
            // tap before Destroy takes effect at the end of the frame therefore does nothing.
            if (!_isZhunbeiOK)
            {
                return;
            }
            AudioController.Play("Button2");
            _isZhunbeiOK = false;
            if (!IsNoTouch)
            {
                //lv
                GameObject ftxOB = UnityEngine.GameObject.Instantiate(MeFightTouch.FTXLvOB, MeParentTS);
                ftxOB.SetActive(true);
                ftxOB.transform.localPosition = Vector3.zero;

                //touch ok
                MeFightTouch.JieshouLv();
            }
            else
            {
                //red
                GameObject ftxOB = UnityEngine.GameObject.Instantiate(MeFightTouch.FTXRedOB, MeParentTS);
                ftxOB.SetActive(true);
                ftxOB.transform.localPosition = Vector3.zero;

                //touch fail
                MeFightTouch.JieshouRed();
            }
            Destroy(this.gameObject);
        }
    }
}
