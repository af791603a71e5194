/*
 * Creates one GoogleAnalyticsForApps from inspector fields. The analytics getter connects on first
 * access when autoConnect is true; otherwise it returns null until Connect is called.
 */
using UnityEngine;


public class CGoogleAnalytics : MonoBehaviour {
	// アプリケーションで利用するGoogleAnalyticsのトラッキングID
	public string profileId;

	// アプリケーション名（解析用のデータで利用）
	public string appname;

	// アプリケーションバージョン
	public string appversion = "0.0.1";

	// 自分で接続するかどうか
	public bool autoConnect = true;
	
	GoogleAnalyticsForApps m_ga;
	
	public GoogleAnalyticsForApps analytics
	{
		get
		{
			if( m_ga == null && autoConnect )
			{
				Connect();
			}
			return m_ga;
		}
	}

	void Start() {
	}

	void Update() {
	}

	public void Connect() {
		if( m_ga == null )
		{
            // The null check makes repeated Connect calls reuse the first instance.
            m_ga = new GoogleAnalyticsForApps(profileId,appname, appversion, this);
		}
	}
}
