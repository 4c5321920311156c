/*
 * Exposes one read-write fill amount for progress bar implementations.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DuloGames.UI
{
    public interface IUIProgressBar {
        float fillAmount { get; set;}
    }
}
