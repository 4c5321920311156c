/*
 * Adds a component type with no members, so attaching it changes nothing.
 */
using UnityEngine;

namespace EvlaVia
{
    public class OnHuiheNext : MonoBehaviour
    {
    }
}
