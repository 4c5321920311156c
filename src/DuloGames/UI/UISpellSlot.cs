/*
 * Declares spell slot groups, with None at zero, six numbered main groups, Extra and SpellBook,
 * and a contract to read, assign and clear a slot's spell.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;

namespace DuloGames.UI
{
	[Serializable]
	public enum UISpellSlot_Group
    {
        None,
		Main_1,
		Main_2,
		Main_3,
		Main_4,
		Main_5,
		Main_6,
		Extra,
		SpellBook
    }

	public interface IUISpellSlot {    
        /// <summary>
	    /// Gets the spell info.
	    /// </summary>
	    /// <returns>The spell info.</returns>
		UISpellInfo GetSpellInfo ();
		bool Assign (UISpellInfo spellInfo);
		void Unassign ();
	}
}
