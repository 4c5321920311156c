// Stands in for SnazzlebotTools' ENPCHealthBar: a health bar over a model, kept as plain data (nothing is drawn).
using UnityEngine;

namespace SnazzlebotTools.ENPCHealthBars
{
    /// <summary>The bar's values; the scripts set them and tween Value.</summary>
    public class ENPCHealthBar : MonoBehaviour
    {
        public float MaxValue = 100f;
        public float Value = 100f;
        public Camera FaceCamera;
        public float Height = 10f;
        public float Width = 100f;
        public Color BarColor = Color.red;
        public float YPosition = 2f;
    }
}
