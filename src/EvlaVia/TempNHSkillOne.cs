/*
 * A skill list row: ZInit stores the SkillD and shows its name, and a click plays a sound and asks
 * SceneManagerFun to show that skill, passing false.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using LitJson;

namespace EvlaVia
{
    public class TempNHSkillOne : MonoBehaviour
    {
        private SceneManagerFun SMF;
        /// <summary>
        /// Starts as an empty SkillD, so a click before ZInit passes a non-null object.
        /// </summary>
        private SkillD _meSkillD = new SkillD();

        public Text TName;

        void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }

        public void ZInit(SkillD CoD)
        {
            _meSkillD = CoD;
            TName.text = CoD.Name;
        }

        public void BtnMe()
        {
            AudioController.Play("Button2");
            SMF.ShowSkill(_meSkillD, false);
        }
    }
}
