/*
 * On Android, quits the application while the Escape key, which the back button maps to, is held.
 */
using UnityEngine;

public class Common : MonoBehaviour
{
    void Start ()
    {

    }

    void Update ()
    {
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKey (KeyCode.Escape)) {
                Application.Quit ();
            }
        }
    }
}
