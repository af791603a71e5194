/*
 * Turns touches on mobile, or left clicks on desktop, into "down" and "up" events for the 2D
 * collider under the pointer. Each event passes the hit object to downHandler or upHandler on this
 * same GameObject by SendMessage. Start picks the input mode once from the OS string, Update polls
 * input every frame, and touchHandler does the hit test.
 */
using UnityEngine;


public class TouchController : MonoBehaviour {

    GUIStyle style;

    /// <summary>
    /// Only a Windows or Mac OS string sets this to false, so Android, iPhone and any unrecognized
    /// OS use touch polling.
    /// </summary>
    bool isMobile = true;
    string checkStr = "no touch";

    void Start() {

        if (SystemInfo.operatingSystem.Contains("Android")) 
        {
        }
        else if (SystemInfo.operatingSystem.Contains("iPhone")) 
        {
        }
        else if (SystemInfo.operatingSystem.Contains("Windows")) 
        {
            isMobile = false;
        }
        else if (SystemInfo.operatingSystem.Contains("Mac")) 
        {
            isMobile = false;
        }

        style = new GUIStyle();
    }

    void Update() {

        if (isMobile) 
        {   // モバイル
            if (Input.touchCount > 0) 
            {
                // Every active touch is checked, so two fingers that begin in the same frame each
                // raise their own "down".
                for (int i = 0; i < Input.touchCount; i++) 
                {
                    Touch t = Input.GetTouch(i);
                    if (t.phase == TouchPhase.Began) 
                    {
                        touchHandler(t.position, "down");
                    }
                    if (t.phase == TouchPhase.Ended) 
                    {
                        touchHandler(t.position, "up");
                    }
                }
            }
        }
        else 
        {   // PC版
            if (Input.GetMouseButtonDown(0)) 
            {   // 左クリック
                touchHandler(Input.mousePosition, "down");
            }
            else if (Input.GetMouseButtonUp(0)) 
            {   // 左クリック解除
                touchHandler(Input.mousePosition, "up");
            }
        }
    }

    void touchHandler(Vector3 v3, string phaseStr) {

        var tapPoint = Camera.main.ScreenToWorldPoint(v3);
        // OverlapPoint takes a Vector2, so the z from ScreenToWorldPoint is dropped; when nothing
        // is under the point it returns null and no message is sent.
        Collider2D tapCollider = Physics2D.OverlapPoint(tapPoint);
        if (tapCollider) 
        {
            GameObject tapObject = tapCollider.transform.gameObject;
            checkStr = phaseStr + ": " + tapObject.name;
            
            switch (phaseStr) 
            {
                // SendMessage targets this GameObject, so a component with downHandler and
                // upHandler taking a GameObject must sit on the same object.
                case "down" : gameObject.SendMessage("downHandler", tapObject); break;
                case "up"   : gameObject.SendMessage("upHandler", tapObject); break;
            }
        }

        return;
    }
}
