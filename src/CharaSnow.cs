/*
 * Runs a snowball that sticks to corocco and adds to its push. fixModeN steps 0 to 3. The first
 * touch from corocco turns off gravity, and FixedUpdate pulls the snowball toward box/corocco. One
 * second later, a touch that persists makes fix2 remove the rigidbody, parent it to corocco, raise
 * that object's plusForce and set CharaCrocco.isSnow. The goal event hides it.
 */
using UnityEngine;
using System.Collections;

public class CharaSnow : MonoBehaviour
{
    private float addN;
    /// <summary>
    /// 0 free, 1 pulled without gravity, 2 pulled and ready to attach, 3 attached.
    /// </summary>
    private int fixModeN;
    public int scaleN = 1;

    void Start ()
    {
        // Any scaleN other than 1 to 3 leaves addN at 0, so attaching adds no force.
        switch(scaleN){
        case 1:
            addN = 10f;
            break;
        case 2:
            addN = 12f;
            break;
        case 3:
            addN = 50f;
            break;
        }
        ScGame sc = GameObject.Find ("sceneManager").GetComponent<ScGame> ();
        sc.evtGoal += new System.EventHandler(goalHandler);
    }

    void Update ()
    {

    }

    void FixedUpdate()
    {
        if (fixModeN == 1 || fixModeN == 2) {
            Vector3 dis = GameObject.Find ("box/corocco").transform.position - transform.position;
            // The pull grows with distance, 0.8 times the offset, so at 5 units away the force is
            // 4.
            rigidbody2D.AddForce (0.8f * dis);
        } 
    }

    void OnCollisionEnter2D (Collision2D collision)
    {
        if (fixModeN == 0 && collision.gameObject.name == "corocco") {
            // StartCoroutine runs fix1 up to its first yield at once, so fixModeN is already 1 and
            // later hits do not restart it.
            StartCoroutine ("fix1");
        }
    }

    void OnCollisionStay2D (Collision2D collision)
    {
        if (fixModeN == 2 && collision.gameObject.name == "corocco") {
            fixModeN = 3;
            fix2 ();
        }
    }

    IEnumerator fix1 ()
    {
        fixModeN = 1;
        rigidbody2D.gravityScale = 0f;
        gameObject.tag = "corocco";
        GameObject.Find ("sound/se").gameObject.GetComponent<SoundSE> ().set_se ("s10", 1f);
        yield return new WaitForSeconds (1f);
        fixModeN = 2;
    }

    public void fix2 ()
    {
        Destroy (rigidbody2D);
        transform.parent = GameObject.Find ("box/corocco").transform;
        CharaController ctrlObj = GameObject.Find ("box/corocco").GetComponent<CharaController> ();
        // For example scaleN 2 gives addN 12, raising plusForce by 0.4.
        ctrlObj.plusForce += addN / 30f;
        CharaCrocco.isSnow = true;
    }

    public void goalHandler (object sender, System.EventArgs args)
    {
        gameObject.SetActive (false);
    }

}
