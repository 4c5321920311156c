// Stands in for the DuloGames UI and DigitalOpus Mesh Baker types that the fragments in src/ name but do not contain (types only).
using UnityEngine;

namespace DuloGames.UI
{
    public class UISwitchSelect : MonoBehaviour { }

    public class UISlotCooldown : MonoBehaviour { }

    public class UISpellInfo
    {
        public int ID;
        public string Name;
        public float Cooldown;
    }

    public class UIItemInfo
    {
        public int ID;
        public string Name;
    }
}

namespace DigitalOpus.MB.Core
{
    public class ShaderTextureProperty
    {
        public string name;
        public bool isNormalMap;
    }
}
