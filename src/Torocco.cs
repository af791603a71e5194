/*
 * Keeps this body kinematic, with greyed tires held by spawned rocks, until something on the norio
 * layer comes within 0.8 of areaObj. Update compares each frame's overlap with the previous one.
 * The first entry while locked releases it through set_firstIn, which restores the tire color and
 * flings and removes the rocks.
 */
using UnityEngine;

public class Torocco : MonoBehaviour {

	public LayerMask norio;
	public GameObject areaObj;
	public GameObject[] tires;
	public GameObject rockObj;
	public GameObject particle;

	public bool isLock = true;
	GameObject[] rocks = new GameObject[2];
	
	bool isOnArea;
	bool isFirstIn;

	public float resultCameraTweenX;
	public float resultCameraTweenY;

	// Use this for initialization
	void Start () {
		if (isLock) {
			for(int i = 0; i < 2; i++){
				tires[i].renderer.material.color = new Color(0.8f, 0.8f, 0.8f);
				rocks[i] = (GameObject)Instantiate(rockObj, tires[i].transform.position + Vector3.up*0.03f, Quaternion.identity);
			}
		}
		rigidbody2D.isKinematic = isLock;
	}
	
	// Update is called once per frame
	void Update () {
		// isOnBigArea uses the same check with the wider radius 2.4.
		bool isIn = Physics2D.OverlapCircle (areaObj.transform.position, 0.8f, norio);
		if (isOnArea) {
			if (!isIn) {
				Debug.Log ("外に出た");
			}
		} else {
			if (isIn) {
				Debug.Log ("中に入った");
				// Each new entry makes the body dynamic, not only the first.
				rigidbody2D.isKinematic = false;
				if(!isFirstIn && isLock){//初めて
					isLock = false;
					isFirstIn = true;
					set_firstIn();
				}
			}
		}
		isOnArea = isIn;
	}
	public bool isOnBigArea(){
		return Physics2D.OverlapCircle (areaObj.transform.position, 2.4f, norio);
	}

	void set_firstIn(){
		for(int i = 0; i < 2; i++){
			Go.to (tires[i], 0.3f, new GoTweenConfig().materialColor(Color.white, "_Color"));
			Animator rockAni = rocks[i].GetComponent<Animator>();
			rockAni.SetTrigger ("evtOpen");
			GameObject.Find("sound/se").gameObject.GetComponent<SoundSE> ().set_se ("s2");
			rocks[i].rigidbody2D.isKinematic = false;
			// Mirrors the launch: rock 0 gets force (−50, 70) and torque +100, rock 1 gets (50,
			// 70) and −100.
			float j = (i == 0) ? -1.0f : 1.0f;
			rocks[i].rigidbody2D.AddForce(new Vector2(50*j, 70));
			rocks[i].rigidbody2D.AddTorque(100*-j);
			Destroy (rocks[i], 1.5f);
			//パーティクル
			Vector3 p = tires[i].transform.position;
			GameObject obj = (GameObject)Instantiate(particle, p, particle.transform.rotation);
			obj.renderer.sortingLayerName = "particle";
			Destroy (obj, 1.0f);
		}
	}
}
