/*
 * Selects the UI particle render mode: Billboard or StreachedBillboard.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UiParticles
{
    public enum UiParticleRenderMode
    {
        Billboard,
        StreachedBillboard
    }
}
