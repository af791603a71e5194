/*
 * Holds stage-specific collision scripting, chosen by Index.nowGameStageN together with this
 * object's name and the other object's name. Most handlers fire once through isFirst. Depending on
 * the stage and the pair, they switch the camera to norio with CameraPointChange, show the retry
 * button, enable a GameInfo5 check, enlarge the camera area or brake corocco. On stage 9 the
 * coroutines delay a retag and the camera unlock.
 */
using UnityEngine;
using System.Collections;

public class GameColision : MonoBehaviour
{
    /// <summary>
    /// One-shot flag shared by this object's handlers; isFirst2 guards only the stage 9 exit sound.
    /// </summary>
    bool isFirst;
    bool isFirst2;

    void Start ()
    {
        isFirst = true;
        isFirst2 = true;
    }

    void OnCollisionEnter2D (Collision2D collision)
    {
        string n = collision.gameObject.name;


        switch (Index.nowGameStageN) {
        case 3:
            // The first hit of torocco_tire on block1_a enables GameInfo5's check.
            if (gameObject.name == "block1_a" && n == "torocco_tire" && isFirst == true) {
                isFirst = false;
                GameObject.Find ("box/game_info5").GetComponent<GameInfo5> ().isCheck = true;
            }
            break;

        case 5:
            if (n == "corocco" && isFirst == true) {
                isFirst = false;
                GameObject.Find ("Main Camera").SendMessage ("CameraPointChange", "norio");
            }
            break;

        case 9:
            // No one-shot flag here: every corocco hit while ball30 is above y = 4 sends the
            // camera switch.
            if (gameObject.name == "ball30") {
                if (n == "corocco") {
                    if (transform.position.y > 4f) {
                        GameObject.Find ("Main Camera").SendMessage ("CameraPointChange", "norio"); 
                        //カメラを切り替えちゃおう
                    }
                }
            }

            if (gameObject.name == "kata_norio") {
                if (n == "ball30" && isFirst == true) {
                    isFirst = false;

                    GameCamera.isChangeLock = true; //カメラをもう切り替えられないようにしよう
                    // After 0.4 s this object is tagged norioRetry, so CharaNorio's collision
                    // handler can then request the retry button.
                    StartCoroutine ("wait_norioRetry", 0.4f);
                    StartCoroutine ("wait_cameraLockFalse", 3f); //3秒後にロックはずれるよ
                }
            }
            break;
        case 11: 
            if (gameObject.name == "star") {
                if (n == "corocco" && isFirst == true) {
                    isFirst = false;
                    GameObject.Find ("Main Camera").SendMessage ("CameraPointChange", "norio"); 
                    //カメラを切り替えちゃおう
                }
            }
            if (gameObject.name == "block1") {
                if (n == "polygon4" && isFirst == true) {
                    isFirst = false;
                    view_retryBtn ();
                }
            }

            break;

        case 13:
            if (gameObject.name == "ball28") {
                Debug.Log ("衝突開始" + gameObject.name);
                if (n == "norio_arm1_L" && isFirst == true) {
                    isFirst = false;
                    GameObject.Find ("Main Camera").SendMessage ("CameraPointChange", "norio"); 
                    //カメラを切り替えちゃおう
                }
            }
            break;

        case 16:
            if (gameObject.name == "polygon6") {
                if (n == "corocco") {
                    Debug.Log ("コロッコに当たった");
                    if (isFirst == true) {
                        isFirst = false;
                        GameObject.Find ("Main Camera").SendMessage ("CameraPointChange", "norio"); 
                        //カメラを切り替えちゃおう
                    }
                }
            }
            break;

        case 17:
            if (gameObject.name == "polygon9") {
                if (n == "norio_arm2_L" && isFirst == true) {
                    isFirst = false;
                    GameObject.Find ("Main Camera").SendMessage ("CameraPointChange", "norio"); 
                    //カメラを切り替えちゃおう
                }
            }
            if (gameObject.name == "block1") {
                if (n == "corocco") {
                    Debug.Log ("コロッコに当たった");
                    if (isFirst == true) {
                        isFirst = false;
                        GameObject ga = GameObject.Find ("box/gameArea");
                        // The area is moved and enlarged first, then set_area on the camera
                        // recomputes its bounds from it.
                        ga.transform.localPosition = new Vector3 (22f, -20.4f, 0f);
                        ga.transform.localScale = new Vector3 (103.4f, 75.8f, 1f);
                        GameObject.Find ("Main Camera").SendMessage ("set_area"); 
                    }
                }
            }
            break;

        case 18:
            if (gameObject.name == "ball28" && n == "tire" && isFirst == true) {
                isFirst = false;
                GameObject.Find ("Main Camera").SendMessage ("CameraPointChange", "norio"); 
                //カメラを切り替えちゃおう
            }
            break;
        case 19:
            if (gameObject.name == "eruji20") {
                if (n == "corocco" && isFirst == true) {
                    isFirst = false;
                    GameObject.Find ("Main Camera").SendMessage ("CameraPointChange", "norio"); 
                    //カメラを切り替えちゃおう
                }
            }
            if (gameObject.name == "block1_a") {
                if (n == "corocco") {
                    // collision.rigidbody is corocco's body, braked in steps: velocity.x 4.0 gets
                    // -20, 4.5 gets -30, and 3.5 or less gets nothing.
                    if (collision.rigidbody.velocity.x > 4.4f) {
                        collision.rigidbody.AddForce (Vector2.right * -30f);
                    } else if (collision.rigidbody.velocity.x > 3.9f) {
                        collision.rigidbody.AddForce (Vector2.right * -20f);
                    } else if (collision.rigidbody.velocity.x > 3.5f) {
                        collision.rigidbody.AddForce (Vector2.right * -10f);
                    }
                }
            }
            break;
        }
    }

    void OnTriggerEnter2D (Collider2D cldr)
    {
        string n = cldr.gameObject.name;
        if (Index.nowGameStageN == 13) {
            // On stage 13, ball28 entering hitArea1 requests the retry button once.
            if (gameObject.name == "hitArea1" && n == "ball28" && isFirst == true) {
                isFirst = false;
                view_retryBtn ();
            }
        }
    }

    void OnCollisionExit2D (Collision2D collision)
    {
        if (Index.nowGameStageN == 9) {
            // Stage 9 plays the sound once, when norio_arm2_L separates from kata_norio.
            if (gameObject.name == "kata_norio" && collision.gameObject.name == "norio_arm2_L" && isFirst2 == true) {
                isFirst2 = false;
                GameObject.Find ("sound/se").gameObject.GetComponent<SoundSE> ().set_se ("s7", 1f);
            }
        }
    }

    IEnumerator wait_norioRetry (float n)
    {
        yield return new WaitForSeconds (n);
        gameObject.tag = "norioRetry";
    }

    IEnumerator wait_cameraLockFalse (float n)
    {
        yield return new WaitForSeconds (n);
        GameCamera.isChangeLock = false;

    }

    void view_retryBtn ()
    {
        // The request is sent only while ScGame.isRetryBtnView is false.
        if (!ScGame.isRetryBtnView) {
            GameObject mng = GameObject.Find ("sceneManager");
            mng.SendMessage ("view_retryBtn");
        }
    }
	
}
