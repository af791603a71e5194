/*
 * Moves the game camera, its scrolling background and the result view. During play it follows
 * corocco alone, or in the other mode the midpoint between corocco and targets[targetN]. The
 * tracked point is eased toward the target, clamped to the area sprite's rectangle, and the
 * transform is lerped toward it. set_goal stops play and tweens the camera to an offset from
 * torocco. set_goal2 then locks it to torocco. Zoom is tweened on zoomObj's scale and copied to
 * orthographicSize.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {
	
	public GameObject bg;
	public GameObject corocco;
	public GameObject norio;
	public GameObject area;
	public GameObject result;
	public bool modeOne = true;
	public GameObject[] targets;
	public static int targetN;
	private GameObject torocco;
	/// <summary>
	/// Static and read by other scripts: isGaming1 goes false at set_goal, isGaming2 when the goal
	/// tween completes.
	/// </summary>
	public static bool isGaming1 = true;
	public static bool isGaming2 = true;
	private Vector3 cameraPos;
	private float cameraPosZ = -10f;
	public float minSize;
	public float maxSize;
	public bool isFirstMax;
	public static bool isChangeLock;
	public static int resultModeN;
	public static float resultShiftN;
	private float resultNorioPosX = -6f;
	private float resultNorioPosY = 1.96f;
	private bool isZoomAnim;
	public GameObject zoomObj;
	private float toroccoPrevX;
	private float toroccoPrevY;
	private GameObject tweenProp;
	private float areaLeft;
	private float areaRight;
	private float areaTop;
	private float areaBottom;
	private float cameraX;
	private float cameraY;
	
	void Start () {
		Index.nowSceneType = "game";
		torocco = GameObject.Find ("box/torocco");
		isChangeLock = false;
		resultModeN = 1;
		resultShiftN = 0f;
		set_area ();
		switch (Index.nowGameStageN) {
		case 11:
			targetN = 2;
			break;
		default:
			targetN = 0;
			break;
		}
		if (Index.nowGameStageN == 20) {
			resultNorioPosX = 0f;
		}
		zoomObj = new GameObject ();
		// zoomObj's scale serves as the tweened zoom value; Update copies its z to
		// orthographicSize while isZoomAnim is set.
		GetComponent<Camera>().orthographicSize = isFirstMax ? maxSize : minSize;
		zoomObj.transform.localScale = Vector3.one * GetComponent<Camera>().orthographicSize;
		if (modeOne) {
			cameraX = corocco.transform.position.x;
			cameraY = corocco.transform.position.y;
		} else {
			// In two-target mode this call snaps cameraX and cameraY straight to the midpoint, so
			// the next line starts on target.
			get_cameraPos (false);
		}
		transform.position = get_cameraPos ();
	}
	
	void Update () {
		if (isGaming2) {
			if (isGaming1 == false) {
				// During the goal tween the camera follows the tween position plus how far torocco
				// has moved since set_goal.
				transform.position = new Vector3 (tweenProp.transform.position.x + torocco.transform.position.x - toroccoPrevX, tweenProp.transform.position.y + torocco.transform.position.y - toroccoPrevY, cameraPosZ);
			}
			bg.transform.position = transform.position + Vector3.forward * 30f;
			
			// The background texture scrolls by a sixth of the camera position; for example x = 12
			// gives an offset of 2.
			Vector2 v2 = new Vector2 (transform.position.x / 6, transform.position.y / 6);
			bg.GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_MainTex", v2);

		} else {
			switch (resultModeN) {
			case 2:
				// When resultModeN is 2 the view slides left by 0.08 per frame.
				resultShiftN += 0.08f;
				break;
			}
			transform.position = new Vector3 (torocco.transform.position.x + resultNorioPosX - resultShiftN, torocco.transform.position.y + resultNorioPosY, cameraPosZ);
		}
		
		if (isGaming1) {
			cameraPos = get_cameraPos ();
			float speed = 5f;
			transform.position = Vector3.Lerp (transform.position, cameraPos, speed * Time.deltaTime);
			
			if (!modeOne) {
				float d1 = Mathf.Abs (cameraX - corocco.transform.position.x);
				float d2 = Mathf.Abs (cameraY - corocco.transform.position.y);
				// Returns to following only corocco once it is more than 7.4 units across or 4.1
				// vertically from the tracked point.
				if (d1 > 7.4 || d2 > 4.1) {
					CameraChangeOne ();
				}
			}
		} else {
			result.transform.position = new Vector3 (transform.position.x, transform.position.y, 0f);
		}
		
		if (isZoomAnim) {
			GetComponent<Camera>().orthographicSize = zoomObj.transform.localScale.z;
			// The zoom stops being copied once the tweened scale equals maxSize.
			if (zoomObj.transform.localScale.z == maxSize) {
				isZoomAnim = false;
			}
		}
	}
	
	Vector3 get_cameraPos (bool isTween = true)
	{
		float dX, dY; 
		
		if (modeOne) {
			dX = corocco.transform.position.x - cameraX;
			dY = corocco.transform.position.y - cameraY;
		} else {
			dX = (corocco.transform.position.x + targets [targetN].transform.position.x) / 2f - cameraX;
			dY = (corocco.transform.position.y + targets [targetN].transform.position.y) / 2f - cameraY;
		}
		// Each tweened call moves the tracked point 10% of the way: with cameraX 0 and corocco at
		// 10 it becomes 1.
		if (isTween) {
			cameraX += dX * 0.1f;
			cameraY += dY * 0.1f;
		} else {
			cameraX += dX;
			cameraY += dY;
		}
		
		if (cameraX < areaLeft) {
			cameraX = areaLeft;
		}
		if (cameraX > areaRight) {
			cameraX = areaRight;
		}
		if (cameraY < areaBottom) {
			cameraY = areaBottom;
		}
		if (cameraY > areaTop) {
			cameraY = areaTop;
		}
		
		return new Vector3 (cameraX, cameraY, cameraPosZ);
	}
	
	public void CameraChangeOne ()
	{
		// While isChangeLock is set, neither mode switch has any effect.
		if (isChangeLock == false && modeOne == false) {
			modeOne = true;
		}
	}
	
	public void CameraChangeTwo ()
	{
		if (isChangeLock == false && modeOne == true) {
			modeOne = false;
			isZoomAnim = true;
			Go.to (zoomObj.transform, 1.5f, new GoTweenConfig().setEaseType(GoEaseType.QuadOut).scale (maxSize, false));
		}
	}
	
	public void set_goal ()
	{
		isGaming1 = false;
		if(modeOne){
			isZoomAnim = true;
			Go.to (zoomObj.transform, 1f, new GoTweenConfig().setEaseType(GoEaseType.QuadOut).scale (maxSize, false));
		}
		tweenProp = new GameObject ();
		toroccoPrevX = torocco.transform.position.x;
		toroccoPrevY = torocco.transform.position.y;
		tweenProp.transform.position = transform.position;
		// The tween target is torocco offset by resultNorioPosX and resultNorioPosY, the same
		// offset Update keeps after set_goal2.
		Go.to (tweenProp.transform, 1f, new GoTweenConfig().setEaseType(GoEaseType.QuadOut).position (torocco.transform.position + Vector3.right * resultNorioPosX + Vector3.up * resultNorioPosY, false).onComplete (c => set_goal2 ()));
	}
	
	public void set_goal2 ()
	{
		isGaming2 = false;
	}

	public void set_area ()
	{
		SpriteRenderer sr = area.GetComponent<SpriteRenderer> ();
		// The area is the sprite's bounds size centred on the area object's position; it must be
		// recomputed after that object moves or is rescaled.
		areaLeft = area.transform.position.x - sr.bounds.size.x / 2f;
		areaRight = area.transform.position.x + sr.bounds.size.x / 2f;
		areaBottom = area.transform.position.y - sr.bounds.size.y / 2f;
		areaTop = area.transform.position.y + sr.bounds.size.y / 2f;
		Debug.Log ("カメラ移動領域設定");
	}
	
}
