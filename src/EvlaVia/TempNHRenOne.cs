/*
 * A name button for one RenD. ZInit stores the RenD and shows its Name; a click plays a sound and
 * passes the stored RenD to SMF.ShowDizi.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaVia
{
    public class TempNHRenOne : MonoBehaviour
    {
        SceneManagerFun SMF;
        public Text TName;
        /// <summary>
        /// Until ZInit runs, a click passes this default-constructed RenD.
        /// </summary>
        RenD _meRenD = new RenD();

        #region Base Method
        private void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }
        #endregion

        #region Button
        public void ZInit(RenD CoD)
        {
            _meRenD = CoD;
            TName.text = CoD.Name;
        }

        public void BtnMe()
        {
            AudioController.Play("Button2");
            SMF.ShowDizi(_meRenD);
        }
        #endregion
    }
}
