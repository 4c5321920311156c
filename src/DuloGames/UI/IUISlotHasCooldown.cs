/*
 * Slots implementing this expose their spell info and an assignable cooldown component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DuloGames.UI
{
    public interface IUISlotHasCooldown
    {
		UISpellInfo GetSpellInfo ();
        UISlotCooldown cooldownComponent { get; }
        void SetCooldownComponent (UISlotCooldown cooldown);
    }
}
