using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.UI
{
    /// <summary>
    /// The mini-game's score labels: the running score and the best and last results.
    /// </summary>
    public class UIController : MonoBehaviour
    {
        public Text scoreIngame;
        public Text bestText;
        public Text lastText;

        public void SetBestText(int score)
        {
            bestText.text = score.ToString();
        }

        public void SetLastText(int score)
        {
            lastText.text = score.ToString();
        }
    }
}
