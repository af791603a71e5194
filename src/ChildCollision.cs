/*
 * Forwards this child's collision-enter events to its parent through SendMessage as
 * RedirectedOnCollisionEnter2D, the method CharaNorio handles.
 */
using UnityEngine;

public class ChildCollision : MonoBehaviour
{
    private GameObject parent;

    void Start ()
    {
        parent = gameObject.transform.parent.gameObject;
    }

    void OnCollisionEnter2D (Collision2D collision)
    {
        parent.SendMessage ("RedirectedOnCollisionEnter2D", collision);
    }

}
