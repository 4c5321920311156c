using System;
using UnityEngine;
using UnityEngine.UI;

namespace DuloGames.UI
{
    /// <summary>
    /// Bit flags that combine with |, so Passive | InstantCast is 3. There is no zero member, so an
    /// empty set is (UISpellInfo_Flags)0.
    /// </summary>
    [Flags]
	public enum UISpellInfo_Flags
    {
		Passive = (1 << 0),
		InstantCast = (1 << 1),
		PowerCostInPct = (1 << 2)
    }

    [Serializable]
	public enum UITooltipTextEffectType
    {
        /// <summary>
        /// Use Unity's shadow component.
        /// </summary>
        Shadow,
        /// <summary>
        /// Use Unity's outline component.
        /// </summary>
        Outline
    }
}
