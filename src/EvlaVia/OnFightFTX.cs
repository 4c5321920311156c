/*
 * Marks the fight as busy while a particle effect plays. Enabling the object sets
 * FightScene.IsFangFTXIng, and when the non-looping system stops, Unity's stop callback clears
 * that flag and destroys the object.
 */
using UnityEngine;

namespace EvlaVia
{
    public class OnFightFTX : MonoBehaviour
    {
        private SceneManagerFun SMF;
        private void Awake()
        {
            SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
        }
        private void Start()
        {
            var ps = this.GetComponent<ParticleSystem>();
            var main = ps.main;
            main.loop = false;
            main.stopAction = ParticleSystemStopAction.Callback;
        }
        private void OnEnable()
        {
            SMF.FightScene.IsFangFTXIng = true;
        }
        public void OnParticleSystemStopped()
        {
            SMF.FightScene.IsFangFTXIng = false;
            Destroy(this.gameObject);
        }
    }
}
