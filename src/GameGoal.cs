/*
 * Starts the stage's end once: when torocco enters this trigger during play and
 * Torocco.isOnBigArea holds, the last stage starts the ending, any other the result.
 */
using UnityEngine;

public class GameGoal : MonoBehaviour
{
    bool isFirst;

    void Start ()
    {
        isFirst = true;
    }

    void OnTriggerEnter2D (Collider2D cldr)
    {
        if (cldr.gameObject.name == "torocco" && GameCamera.isGaming1 && isFirst == true) {
            //ノリオが乗っていればゴール
            if (cldr.gameObject.GetComponent<Torocco> ().isOnBigArea ()) {
                // Cleared first, so later entries do nothing.
                isFirst = false;
                ScGame sc = GameObject.Find ("sceneManager").GetComponent<ScGame> ();
                if (sc.isLastStage) {
                    sc.start_ending ();
                } else {
                    sc.start_result ();
                }
            }
        }
    }
}
