/*
 * Turns the player into a four-tire machine when an object named "corocco" enters its child
 * trigger, which ChildTrigger forwards as RedirectedOnTriggerEnter2D. That entry spins the top
 * hinge fast. After 0.3 s close_top slows it, shows the glass and moves control from corocco's
 * CharaController to this script by clearing and setting the two isControll flags. From then on
 * FixedUpdate pushes the body and drives the tire motors from CharaController.aX, and Update ties
 * engine volume and pitch to tire speed. At the goal event the machine bursts particles at each
 * tire, flings corocco and deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class CharaMachine : MonoBehaviour
{
    private bool isInCorocco;
    public GameObject bodyTop;
    public GameObject[] tires;
    public GameObject glass;
    public GameObject corocco;
    public GameObject particle;

    private HingeJoint2D topHingeObj;
    /// <summary>
    /// JointMotor2D is a struct, so this field is a copy; every speed change must be written back
    /// through the hinge's motor property to take effect.
    /// </summary>
    private JointMotor2D topMotor;
    /// <summary>
    /// Both arrays hold exactly four entries, and Start reads tires[0] to tires[3], so the tires
    /// array needs at least four elements.
    /// </summary>
    private HingeJoint2D[] tireHingeObjs = new HingeJoint2D[4];
    private JointMotor2D[] tireMotors = new JointMotor2D[4];

    [HideInInspector]
    public bool isControll;

    void Start ()
    {
        topHingeObj = bodyTop.GetComponent<HingeJoint2D> ();
        topMotor = topHingeObj.motor;

        for (int i = 0; i < 4; i++) {
            tireHingeObjs [i] = tires [i].GetComponent<HingeJoint2D> ();
            tireMotors [i] = tireHingeObjs [i].motor;
        }

        ScGame sc = GameObject.Find ("sceneManager").GetComponent<ScGame> ();
        sc.evtGoal += new System.EventHandler (goalHandler);

        glass.SetActive (false);
        isControll = false;
    }

    void Update ()
    {
        if (isInCorocco) {
            // Volume is the first tire's absolute motor speed over 500, and pitch is half that
            // plus 0.5; for example aX = -1 gives motorSpeed -1000, so n = 2 and pitch = 1.5.
            float n = tireMotors [0].motorSpeed > 0 ? tireMotors [0].motorSpeed : -tireMotors [0].motorSpeed;
            n /= 500;
            audio.volume = n;
            audio.pitch = n / 2 + 0.5f;
            if (!Index.isSound) {
                audio.volume = 0;
            }
        }
    }

    void FixedUpdate ()
    {
        if (GameCamera.isGaming1 && isControll) {

            // Force is added only while the speed stays within ±3 or the input points back toward
            // zero: at velocity.x = 4 with aX = 0.5 nothing is added, with aX = -0.5 it is.
            if (rigidbody2D.velocity.x > -3f || CharaController.aX > 0f) {
                if (rigidbody2D.velocity.x < 3f || CharaController.aX < 0f) {
                    rigidbody2D.AddForce (Vector2.right * CharaController.aX * 150f);
                }
            }

            // Tire motors are driven only after close_top has switched useMotor on.
            if (tireHingeObjs [0].useMotor) {
                for (int i = 0; i < 4; i++) {
                    tireMotors [i].motorSpeed = CharaController.aX * 1000f;
                    tireHingeObjs [i].motor = tireMotors [i];
                }
            }
        }
    }

    void RedirectedOnTriggerEnter2D (Collider2D cldr)
    {
        if (cldr.gameObject.name == "corocco" && !isInCorocco) {
            isInCorocco = true;
            StartCoroutine ("close_top");
            topMotor.motorSpeed = 500f;
            topHingeObj.motor = topMotor;
            topHingeObj.useMotor = true;

        }
        Debug.Log ("name: " + cldr.gameObject.name);
    }

    IEnumerator close_top ()
    {
        GameObject.Find ("sound/se").gameObject.GetComponent<SoundSE> ().set_se ("s8", 1f);
        yield return new WaitForSeconds (0.3f);
        glass.SetActive (true);
        topMotor.motorSpeed = 20f;
        topHingeObj.motor = topMotor;
        corocco.transform.FindChild ("corocco").gameObject.GetComponent<Animator> ().SetTrigger ("evtJump");

        CharaController controlObj = corocco.GetComponent<CharaController> ();
        controlObj.isControll = false;
        // Control is handed over here; FixedUpdate checks this flag before reading input.
        isControll = true;
        for (int i = 0; i < 4; i ++) {
            tireHingeObjs [i].useMotor = true;                      
        }
        audio.Play ();
    }

    public void goalHandler (object sender, System.EventArgs args)
    {
        for (int i = 0; i < 4; i ++) {
            Vector3 pos = tires [i].transform.position;
            GameObject go = (GameObject)Instantiate (particle, pos, particle.transform.rotation);
            go.renderer.sortingLayerName = "particle";
            Destroy (go, 1f);
        }
        corocco.rigidbody2D.AddForce (Vector2.right * 100f + Vector2.up * 100f);
        // Deactivating the object stops its Update and FixedUpdate, so the machine no longer moves
        // after the goal.
        gameObject.SetActive (false);
    }

}
