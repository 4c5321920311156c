/*
 * Drives one path tile. GameManager instantiates it, chooses which of its three shape children is
 * shown, and adds the current floor height to its drop distance. Start then drops the tile into
 * place with DOTween while scaling it up, and the shape's collider stays off until the drop lands.
 * Once the player has passed the tile, GameManager calls DOAnimOut with a delay, which sinks,
 * shrinks and destroys it. A diamond child can be enabled and then collected through
 * DOCollectDiamond, which adds a point on the GameManager found in Awake.
 */
using DG.Tweening;
using UnityEngine;

namespace TalroDor.JumpJumpJump
{
    public class CubeElement : MonoBehaviour
    {
        public GameObject diamond;
        public GameObject diamondParticle;
        public GameObject invisible;
        public bool isRightCube = false;

        public GameObject BLOCK;
        public GameObject TURN_LEFT;
        public GameObject TURN_RIGHT;

        public SHAPE shape;
        private GameManager gameManager;
        private bool isScale = true;
        private float timeAnimCubePosition = .3f;
        private float timeAnimCubeScale = .29f;

        /// <summary>
        /// Drop height in world units: the tile starts this far above its resting spot and sinks
        /// this far on exit. CreateWorld adds the floor height, so with the initial floor of y -1 a
        /// tile drops 49 units.
        /// </summary>
        public float decalY = 50;

        public void ActivateDiamond()
        {
            diamond.SetActive(true);
        }
        public void DOCollectDiamond()
        {
            // Goes through the GameManager point setter, which updates the score text and plays
            // the point sound.
            gameManager.point++;
            Destroy(diamond);
            // Only the x angle is randomized, with Util.GetRandomNumber(0, 180); y and z keep
            // their values.
            diamondParticle.transform.eulerAngles = new Vector3(Util.GetRandomNumber(0, 180), diamondParticle.transform.eulerAngles.y, diamondParticle.transform.eulerAngles.z);
            diamondParticle.SetActive(true);
            // Detaching makes the particle a root object, so it is not destroyed with the tile
            // when DOAnimOut removes it.
            diamondParticle.transform.parent = null;
        }
        public void SetInvisible()
        {
            // Shapes are hidden first because Destroy only takes effect at the end of the frame;
            // after that, currentCollider falls back to the invisible child's collider.
            DODesactivateShapes();
            Destroy(BLOCK);
            Destroy(TURN_LEFT);
            Destroy(TURN_RIGHT);
            Destroy(diamond);
            invisible.SetActive(true);

        }
        private void Awake()
        {

            DODesactivateShapes();
            // Awake runs inside Instantiate, so the manager is cached before GameManager calls
            // AddToDecal and activateElement on the new tile.
            gameManager = FindObjectOfType<GameManager>();
            // With no shape active yet, currentCollider resolves to TURN_RIGHT's collider. The
            // next three statements switch off every shape's collider until DOAnimIn lands.
            currentCollider.enabled = false;
            BLOCK.GetComponent<Collider>().enabled = false;
            TURN_LEFT.GetComponent<Collider>().enabled = false;
            TURN_RIGHT.GetComponent<Collider>().enabled = false;
        }

        private void DODesactivateShapes()
        {
            BLOCK.SetActive(false);
            TURN_LEFT.SetActive(false);
            TURN_RIGHT.SetActive(false);
        }

        /// <summary>
        /// Checks BLOCK, then TURN_LEFT, and otherwise returns TURN_RIGHT, even when no shape is
        /// active; null once SetInvisible has destroyed the shapes.
        /// </summary>
        private Renderer currentRenderer
        {
            get
            {
                if (BLOCK && BLOCK.activeInHierarchy)
                {
                    return BLOCK.GetComponent<Renderer>();
                }
                if (TURN_LEFT && TURN_LEFT.activeInHierarchy)
                {
                    return TURN_LEFT.GetComponent<Renderer>();
                }
                return TURN_RIGHT ? TURN_RIGHT.GetComponent<Renderer>() : null;
            }
        }
        /// <summary>
        /// The current shape's collider, or the invisible child's once the shapes are destroyed.
        /// </summary>
        private Collider currentCollider
        {
            get
            {
                Renderer r = currentRenderer;
                return r ? r.GetComponent<Collider>() : invisible.GetComponent<Collider>();
            }
        }

        private Material currentMaterial
        {
            get
            {
                return currentRenderer.material;
            }
        }

      
        public void AddToDecal(float plus)
        {
            // Called once per tile with the floor height. For example, a floor at y -0.5 turns the
            // default 50 into 49.5.
            decalY += plus;
        }

        public void activateElement(SHAPE shape)
        {

            this.shape = shape;
            // All three shapes are hidden before one is shown, so a second call replaces the
            // earlier choice, as CreateWorld does for the opening tiles.
            DODesactivateShapes();
            switch (shape)
            {
                case SHAPE.BLOCK:
                    BLOCK.SetActive(true);
                    break;
                case SHAPE.TURN_LEFT:
                    TURN_LEFT.SetActive(true);
                    break;
                default:
                    TURN_RIGHT.SetActive(true);
                    break;
            }

        }


        /// <summary>
        /// Starts decalY above the resting spot and moves down over 0.3 s while scaling up from
        /// zero over 0.29 s. When isScale is true, onCompleted is invoked once by each tween. The
        /// collider is re-enabled only when the move finishes.
        /// </summary>
        private void DOAnimIn(System.Action onCompleted)
        {
            currentCollider.enabled = false;
            if (isScale)
            {
                transform.localScale = Vector3.zero;
                transform.DOScale(Vector3.one, timeAnimCubeScale).OnComplete(delegate
                {
                    if (onCompleted != null)
                    {
                        onCompleted();
                    }
                });
            }
            // posInitial is the spot GameManager placed the tile at. For example, y -1 with decalY
            // 49 starts the tile at y 48 and tweens it back down to -1.
            Vector3 posInitial = transform.position;
            transform.position = new Vector3(posInitial.x, posInitial.y + decalY, posInitial.z);
            transform.DOMove(posInitial, timeAnimCubePosition).OnComplete(delegate
            {
                currentCollider.enabled = true;
                if (onCompleted != null)
                {
                    onCompleted();
                }
            });
        }
        private void DOAnimOut(System.Action onCompleted)
        {
            // Collision is switched off before the tile starts sinking, so the player can no
            // longer touch it on its way out.
            currentCollider.enabled = false;
            if (isScale)
            {
                transform.DOScale(Vector3.zero, timeAnimCubeScale).OnComplete(delegate
                {
                    if (onCompleted != null)
                    {
                        onCompleted();
                    }
                });
            }
            // Sinks by the same decalY it dropped in by, over 0.3 s, while the scale tween shrinks
            // it over 0.29 s; both tweens are wired to onCompleted.
            transform.DOMove(new Vector3(transform.position.x, transform.position.y - decalY, transform.position.z), timeAnimCubePosition).OnComplete(delegate
            {
                if (onCompleted != null)
                {
                    onCompleted();
                }
            });
        }

        void Start()
        {
            // Start runs after GameManager has called AddToDecal and activateElement in the same
            // coroutine step, so the drop uses the final height and shape.
            DOAnimIn(null);   
        }

        /// <summary>
        /// Waits waitTime seconds, then animates out and destroys the tile. GameManager passes
        /// playerSpeed * 5, so a passed tile stays for about five more steps.
        /// </summary>
        public void DOAnimOut(float waitTime)
        {
            // This is a DOTween delayed call, so DOTween.KillAll in GameManager.DOGameOver also
            // cancels pending exits.
            DOVirtual.DelayedCall(waitTime, delegate             {
                DOAnimOut(delegate
                {
                    // Destroying the tile lowers the count CreateWorld checks before it builds
                    // more tiles.
                    Destroy(this.gameObject);
                });
            });   
        }

    }
}
