// Stands in for the DuloGames UI and DigitalOpus Mesh Baker types that the fragments in src/ name but do not contain (types only).
using UnityEngine;

namespace DuloGames.UI
{
    public class UISwitchSelect : MonoBehaviour { }

    public class UISlotCooldown : MonoBehaviour { }

    public class UISpellInfo { }

    public class UIItemInfo { }
}

namespace DigitalOpus.MB.Core
{
    public class ShaderTextureProperty { }
}
