/*
 * Animates the result-screen background. start_result finds five child layers, moves each one
 * right and up or down by a staggered amount, and plays a GoKit flow that slides them back to
 * their stored positions one after another. After that, Update scrolls the texture offsets of
 * layers 1 to 4 every frame at different rates for parallax, while layer 0 stays still. Update
 * does nothing until start_result has filled bgs, and it stops scrolling while isScroll is false.
 */
using UnityEngine;


public class BgResult : MonoBehaviour {
	private GameObject[] bgs;
	private Vector3[] bgPoss;
	private int scrollX = 0;

	[HideInInspector]public
		GoTweenFlow tween = null;

	public
		bool isScroll = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(bgs != null) {

			if(isScroll == false) return;

			ScGame scGame = GameObject.Find("sceneManager").GetComponent<ScGame>();

			// On the last stage the two front layers scroll faster, by 3 and 1.5 times.
			float scrollM3 = scGame.isLastStage ? 3f : 1f;
			float scrollM4 = scGame.isLastStage ? 1.5f : 1f;

			// sharedMaterial changes every renderer that uses the material. At scrollX 1000 the
			// offsets are 0.4, 1.0, 2.0 (6.0 on the last stage) and 7.2 (10.8).
			bgs[1].renderer.sharedMaterial.SetTextureOffset("_MainTex", Vector2.right * (scrollX * 0.0004f));
			bgs[2].renderer.sharedMaterial.SetTextureOffset("_MainTex", Vector2.right * (scrollX * 0.0010f));
			bgs[3].renderer.sharedMaterial.SetTextureOffset("_MainTex", Vector2.right * (scrollX * 0.0020f * scrollM3));
			bgs[4].renderer.sharedMaterial.SetTextureOffset("_MainTex", Vector2.right * (scrollX * 0.0072f * scrollM4));
			// The offset advances once per frame, so scroll speed follows the frame rate.
			scrollX++;
		}
	}

	public void start_result() {
		bgs = new GameObject[5];
		bgPoss = new Vector3[5];

		bgs[0] = transform.FindChild("bg1_1").gameObject;
		bgs[1] = transform.FindChild("bg1_2").gameObject;
		bgs[2] = transform.FindChild("bg1_3").gameObject;
		bgs[3] = transform.FindChild("bg2").gameObject;
		bgs[4] = transform.FindChild("bg3").gameObject;

		for(int i = 0; i < 5; i++) {
			bgPoss[i] = bgs[i].transform.localPosition;
			// The vertical shift is 24, 16, 8, 0 and -8 for layers 0 to 4, so the last layer
			// starts below its place.
			bgs[i].transform.localPosition += Vector3.right * 23f + Vector3.up * (24 - i * 8);

			bgs[i].renderer.sortingLayerName = "resultBg";
		}
		bgs[4].renderer.sortingLayerName = "officeWall";


		// Each tween moves to the absolute stored position; the starts are 0.1 seconds apart, so
		// the last layer lands at 0.7 seconds.
		tween = new GoTweenFlow()
			.insert(0.0f, Go.to(bgs[0].transform, 0.4f, new GoTweenConfig().localPosition(bgPoss[0], false).setEaseType(GoEaseType.QuadOut)))
				.insert(0.1f, Go.to(bgs[1].transform, 0.4f, new GoTweenConfig().localPosition(bgPoss[1], false).setEaseType(GoEaseType.QuadOut)))
				.insert(0.2f, Go.to(bgs[2].transform, 0.4f, new GoTweenConfig().localPosition(bgPoss[2], false).setEaseType(GoEaseType.QuadOut)))
				.insert(0.3f, Go.to(bgs[3].transform, 0.35f, new GoTweenConfig().localPosition(bgPoss[3], false).setEaseType(GoEaseType.QuadOut)))
				.insert(0.4f, Go.to(bgs[4].transform, 0.3f, new GoTweenConfig().localPosition(bgPoss[4], false).setEaseType(GoEaseType.QuadOut)));






		tween.play();

	}
}
