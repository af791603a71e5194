/*
 * Runs a star that corocco collects. The star may sit inside a capsule that must be broken first,
 * and it may hang on a joint or be set swinging. Start caches components and calls set_init, which
 * adds the initial push and applies the capsule state. A qualifying hit releases any joint. If the
 * star is still capsuled, the hit breaks the capsule and knocks both bodies apart. Otherwise the
 * hit counts the star, notifies corocco with hit_star and destroys the star.
 */
using UnityEngine;

public class CharaStar : MonoBehaviour
{
    public bool isCupsule;
    public GameObject ptObj1;
    public GameObject ptObj2;
    public float frikoAddX;
    public bool isCoroccoOther;
    private Animator animator;
    private Collider2D cldr;
    private GameObject capsuleObj;
    private float prevRotationZ;
    private bool isCapsuleHit;
    private bool isHit;
    /// <summary>
    /// Starts true, so the first swing push waits until rotation.z has gone negative once.
    /// </summary>
    private bool isFrikoAdded = true;

    void Start ()
    {
        animator = gameObject.GetComponent<Animator> ();
        cldr = gameObject.GetComponent<Collider2D> ();
        capsuleObj = transform.FindChild ("ball").gameObject;
        set_init ();
    }

    public void set_init ()
    {
        if (frikoAddX > 0f) {
            gameObject.rigidbody2D.AddForce (Vector2.right * frikoAddX);
        }
        set_capsule ();
    }

    public void set_capsule ()
    {
        if (isCupsule) {
            animator.SetTrigger ("evtCapsule");
        }
        // In a capsule the ball child is shown and this object's own collider is off; once the
        // capsule breaks this is reversed.
        capsuleObj.SetActive (isCupsule);
        cldr.enabled = !isCupsule;
    }
	
    // Update is called once per frame
    void Update ()
    {
        // Each time the z component of the rotation quaternion crosses from negative to positive,
        // one push of frikoAddX / 30 is added; for example frikoAddX 300 gives 10 per swing.
        if (frikoAddX > 0f) {
            if (isFrikoAdded == false) {
                if (transform.rotation.z > 0f) {
                    gameObject.rigidbody2D.AddForce (Vector2.right * frikoAddX / 30f);
                    isFrikoAdded = true;
                }
            } else {
                if (transform.rotation.z < 0f) {
                    isFrikoAdded = false;
                }
            }
            prevRotationZ = transform.rotation.z;
        }

        // The capsule state is applied on the next frame, not inside the collision callback.
        if (isCapsuleHit) {
            isCapsuleHit = false;
            set_capsule (); // カプセルを消そう
        }
    }

    void OnCollisionEnter2D (Collision2D collision)
    {
        isHit = false;
        // With isCoroccoOther set, norio and torocco also count as hits besides corocco.
        if (isCoroccoOther) {
            if (collision.gameObject.tag == "norio") {
                isHit = true;
            }
            if (collision.gameObject.tag == "torocco") {
                isHit = true;
            }
        }
        if (collision.gameObject.tag == "corocco") {
            isHit = true;
        }

        if (isHit) {
            // A star hung on a joint is freed on its first hit: the parent's pin, the line child
            // and the joint are all destroyed.
            Joint2D jointObj = gameObject.GetComponent<Joint2D> ();
            if (jointObj != null) {
                Destroy (transform.parent.FindChild ("pin").gameObject);
                Destroy (transform.FindChild ("line").gameObject);
                Destroy (jointObj);
            }
            if (isCupsule) {
                isCupsule = false;
                isCapsuleHit = true;
                animator.SetTrigger ("evtHit");
                // Both forces use the unit direction of the relative velocity. For (3, 4),
                // magnitude 5, this star gets (-240, -220) and the other body (120, 160).
                rigidbody2D.AddForce (collision.relativeVelocity * -400f / collision.relativeVelocity.magnitude + Vector2.up * 100f);
                collision.gameObject.rigidbody2D.AddForce (collision.relativeVelocity * 200f / collision.relativeVelocity.magnitude);

                Vector3 v3 = transform.position;
                GameObject go = (GameObject)Instantiate (ptObj2, v3, ptObj2.transform.rotation);
                go.renderer.sortingLayerName = "particle";
                Destroy (go, 0.5f);

                GameObject.Find ("sound/se").gameObject.GetComponent<SoundSE> ().set_se ("s4_0", 1f);

            } else {
                // The star is counted only during play, but it is destroyed either way.
                if (GameCamera.isGaming1) {
                    Index.nowGameStarN ++;
                    Vector3 v3 = transform.position;
                    GameObject go = (GameObject)Instantiate (ptObj1, v3, ptObj1.transform.rotation);
                    go.renderer.sortingLayerName = "particle";
                    Destroy (go, 0.6f);
                    GameObject corocco = GameObject.Find ("box/corocco");
                    corocco.gameObject.SendMessage ("hit_star");
                    GameObject.Find ("sound/se").gameObject.GetComponent<SoundSE> ().set_se ("s4_1", 1f);
                }
                Destroy (gameObject);
            }
        }

    }

}
