/*
 * The game's state shared across scenes.
 */
using UnityEngine;

public class Index {
	public static bool isBannerView = true; //広告あり
	public static bool isSound = true;
	public static string nowSceneType;
	public static int nowGameStageN = 0; //まだ遊んでいない
	public static int prevGameStageN;
	public static int nowGameStarN;
	public static bool isRetry;
	public static int retryCntN;
	public static int stageCntN;
	public static int stageCntMaxN = 3; //インタースティシャルの間隔
}
