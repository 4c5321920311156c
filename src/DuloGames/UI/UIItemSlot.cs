/*
 * Declares item slot groups, a contract for assigning and clearing item info in a slot, and a text
 * alignment override whose zero value is No.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DuloGames.UI
{
	[System.Serializable]
    public enum UIItemSlot_Group {
        None,
        Inventory
    }

	public interface IUIItemSlot {
		UIItemInfo GetItemInfo ();
		Boolean Assign (UIItemInfo itemInfo, UnityEngine.Object source);
		void Unassign ();
	}

    [System.Serializable]
    public enum OverrideTextAlignment
    {
        No,
        Left,
        Center,
        Right
    }
}
