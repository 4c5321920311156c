/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace EvlaVia
{
	public class OnNewxtHuihe : MonoBehaviour
	{
	}
}
