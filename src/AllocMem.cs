/*
 * Draws an on-screen box of managed-heap figures: the current total, the peak, the total just
 * before the last gen-0 collection, growth over roughly 0.3-second windows, the time between
 * collections and the frame time then, plus an optional sampled frame rate. All the work happens
 * in OnGUI, which notices a new collection by comparing GC.CollectionCount(0) with the stored
 * count. Start turns show off, so something must set it true afterwards for anything to draw, and
 * bottom placement uses the screen height read in Start.
 */
using System;
using UnityEngine;
using System.Text;

// This script writes the amount of allocated memory to the screen.

/// <utlity a="AllocMem" s="allocMem">
/// <description>
///メモリの使用率やGCの実行回数の表示
/// </description>
/// </utlity>
[ExecuteInEditMode] // Make mono script execute in edit mode.
public class AllocMem : MonoBehaviour
{
	public bool show = true;
	public bool showInEditor = false;
	public bool isBottom;
	public bool showFPS = true;

	public GUIStyle style;
	int screenH;
	float lastCollect = 0;  //前回ガベージ収集が行われた時間
	float lastCollectNum = 0;   //ガベージ収集回数
	float delta = 0;    //前回ガベージ収集から何秒間隔で行われたか
	float lastDeltaTime = 0;    //前回ガベージ収集が実行されてから経過した時間

	int allocRate = 0;  //メモリの増加レート(割り当てレート)
	int lastAllocMemory = 0;    //前回メモリの割当て状態を取得した時のメモリサイズ
	float lastAllocSet = -9999; //前回メモリの割当て状態を取得した時間

	int allocMem;
	int collectAlloc;
	int peakAlloc;

	public void Start()
	{
		show = false;
		useGUILayout = false;
		screenH = Screen.height;
	}

	int	frameCntN = 0;
	float fpsN = 0;

	public void OnGUI()
	{
		// Since && binds tighter than ||, this reads as !show || (!isPlaying && !showInEditor), so
		// showInEditor matters only outside play mode.
		if (!show || !Application.isPlaying && !showInEditor) return;

		int collNum = GC.CollectionCount(0);

		// A changed gen-0 count means at least one collection since the previous OnGUI call, so
		// delta is the gap between detected collections.
		if (lastCollectNum != collNum)
		{
			lastCollectNum = collNum;
			delta = Time.realtimeSinceStartup - lastCollect;
			lastCollect = Time.realtimeSinceStartup;
			lastDeltaTime = Time.deltaTime;
			// allocMem still holds the previous call's reading here, so collectAlloc is the heap
			// total from just before the collection.
			collectAlloc = allocMem;
		}

		allocMem = (int)GC.GetTotalMemory(false);

		//とりあえずピーク時のメモリを更新しいて記録する
		peakAlloc = allocMem > peakAlloc ? allocMem : peakAlloc;

		//一定間隔にアロケーションレートを割り出す
		if (Time.realtimeSinceStartup - lastAllocSet > 0.3f)
		{
			// lastAllocSet starts at -9999, so the first call samples at once and its diff is the
			// whole heap; later, 12,000,000 then 12,600,000 bytes gives allocRate 600,000, shown
			// as "0.6mb".
			int diff = allocMem - lastAllocMemory;
			lastAllocMemory = allocMem;
			lastAllocSet = Time.realtimeSinceStartup;

			//ガベージ削除したとき（マイナス値になると値が不正確になるので、その時は更新しない）
			if (diff >= 0)
			{
				allocRate = diff;
			}
		}

		StringBuilder text = new StringBuilder();

		text.Append("Currently allocated: ");
		// Bytes are divided by 1,000,000, so 12,600,000 prints as "13".
		text.Append((allocMem / 1000000F).ToString("0"));
		text.Append("mb\n");
		text.Append("Peak allocated: ");
		text.Append((peakAlloc / 1000000F).ToString("0"));
		text.Append("mb (last collect ");
		text.Append((collectAlloc / 1000000F).ToString("0"));
		text.Append(" mb)\n");
		text.Append("Allocation rate: ");
		text.Append((allocRate / 1000000F).ToString("0.0"));
		text.Append("mb\n");
		text.Append("Collection frequency: ");
		text.Append(delta.ToString("0.00"));
		text.Append("s\n");
		text.Append("Last collect delta: ");
		text.Append(lastDeltaTime.ToString("0.000"));
		text.Append("s (");
		text.Append((1 / lastDeltaTime).ToString("0.0"));
		text.Append(" fps)");

		if (showFPS)
		{
			// This counts OnGUI calls, not frames, and the rate is refreshed on calls 1, 31, 61
			// and so on.
			frameCntN++;
			if (frameCntN % 30 == 1)
			{
				fpsN = 1f / Time.deltaTime;
			}

			text.Append("\n" + fpsN.ToString("0.0") + " fps");
		}

		// The box is 70 pixels tall, or 82 with the fps line, and sits 5 pixels from the top or
		// the bottom.
		int lineN = 70 + (showFPS ? 12 : 0);
		int issY = isBottom ? screenH - lineN - 5 : 5;

		GUI.Box(new Rect(5, issY, 250, lineN), string.Empty);
		GUI.Label(new Rect(10, issY, 1000, 200), text.ToString(), style);
	}

}
