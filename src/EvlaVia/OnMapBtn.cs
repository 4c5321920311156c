/*
 * Locks or unlocks one map building button each time it is enabled, by comparing LinS.MenpaiLevel
 * with the required MeLevel. A click asks the Jianghu screen to open the panel named by MeString.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class OnMapBtn : MonoBehaviour
    {
        SceneManagerFun SMF;
        public GameObject LockOB;
        public string MeString;
        public int MeLevel;
        [HideInInspector]
        public GameObject LevelOB;

        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }
        private void OnEnable()
        {
            if (LinS.MenpaiLevel < MeLevel)//门派等级不够
            {
                // Button and CanvasGroup must sit on the same object. A locked button ignores
                // clicks and is drawn at 20% opacity.
                GetComponent<Button>().interactable = false;
                GetComponent<CanvasGroup>().alpha = 0.2f;
                LockOB.SetActive(true);
                if (LevelOB == null)
                {
                    // The required-level label is loaded from Resources once as a child of LockOB,
                    // then reused on later enables.
                    LevelOB = Instantiate(Resources.Load<GameObject>("Other/TKaiLevel"), LockOB.transform);
                    LevelOB.GetComponent<Text>().text = MeLevel + "";
                }
            }
            else
            {
                GetComponent<Button>().interactable = true;
                GetComponent<CanvasGroup>().alpha = 1;
                LockOB.SetActive(false);
                if (LevelOB != null)
                {
                    LevelOB.SetActive(false);
                }
            }
        }
        /// <summary>
        /// 地图上建筑的按钮，可以进入左下角的界面
        /// </summary>
        public void BtnMe()
        {
            AudioController.Play("Button1");
            SMF.Jianghu.JieshouShowToWhere(MeString);
        }
    }
}
