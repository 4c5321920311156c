/*
 * Destroys its object one second after each enable, using a coroutine started in OnEnable.
 */
using System.Collections;
using UnityEngine;

namespace EvlaVia
{
    public class OnHuaFTX : MonoBehaviour
    {
        private void OnEnable()
        {
            StartCoroutine(IEDel());
        }
        private IEnumerator IEDel()
        {
            yield return new WaitForSeconds(1f);
            Destroy(this.gameObject);
        }
    }
}
