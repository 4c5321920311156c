/*
 * Reacts to the player's trigger contacts: a diamond is collected, the invisible tile starts a
 * fall, and any other trigger ends the round. It also spawns jump smoke on request.
 */
using UnityEngine;

namespace TalroDor.JumpJumpJump
{
    public class Player : MonoBehaviour
    {
        public GameObject smokeParticle;

        public void DOSmokeParticle()
        {
            // The smoke is a separate root object at the player's position and does not follow the
            // player.
            GameObject go = Instantiate(smokeParticle);
            go.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            go.SetActive(true);
        }

        void OnTriggerEnter(Collider other)
        {   
            if (other.name.CompareTo("Diamond") == 0)
            {
                CubeElement cubeElement = other.GetComponentInParent<CubeElement>();
                cubeElement.DOCollectDiamond();
            }
            else
            {

                if (other.name.CompareTo("Invisible") == 0)
                {
                    GetComponent<Collider>().enabled = false;
                    FindObjectOfType<GameManager>().DOGameOverFall();
                }
                else
                {
                    FindObjectOfType<GameManager>().DOGameOver();
                }
            }
        }
    }
}
