/*
 * Forwards this child's trigger enter and exit events to its parent through SendMessage, as
 * RedirectedOnTriggerEnter2D and RedirectedOnTriggerExit2D.
 */
using UnityEngine;

public class ChildTrigger : MonoBehaviour
{
    /// <summary>
    /// Each flag gates one direction; both default to false, so nothing is forwarded until one is
    /// set.
    /// </summary>
    public bool isEnter;
    public bool isExit;

    private GameObject parent;

    void Start ()
    {
        parent = gameObject.transform.parent.gameObject;
    }

    void OnTriggerEnter2D (Collider2D cldr)
    {
        if (isEnter) {
            parent.SendMessage ("RedirectedOnTriggerEnter2D", cldr);
        }
    }

    void OnTriggerExit2D (Collider2D cldr)
    {
        if (isExit) {
            parent.SendMessage ("RedirectedOnTriggerExit2D", cldr);
        }
    }


}
