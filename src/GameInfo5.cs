/*
 * Stage 3's info object; GameColision sets isCheck when the truck's tire hits block1_a.
 */
using UnityEngine;

public class GameInfo5 : MonoBehaviour {
	public bool isCheck;
}
