/*
 * Handles button callbacks for the in-game menu and the results screen. Each one plays the button
 * sound through se_btn, then either sends a named message to the "sceneManager" object or loads a
 * scene. Leaving the results for the title or the next stage shows an interstitial through
 * BannerController unless KeyController.isViewSelect is set. It passes the name of the matching
 * "2" method so that the scene change runs as the continuation. The share buttons build text that
 * holds store links for both platforms.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TouchGame : MonoBehaviour {

    string url_ios_us = "http://links.example/ios_us";
	string url_ios_jp = "http://links.example/ios_jp";
	string url_and_us = "http://links.example/and_us";
	string url_and_jp = "http://links.example/and_jp";


    void Start() {
    }

    void Update() {
    }

    /// <summary>
    /// The empty downHandler and upHandler receive TouchController's messages, so those taps are
    /// accepted but have no effect here.
    /// </summary>
    public void downHandler(GameObject tapObj) {
    }

    public void upHandler(GameObject tapObj) {
    }

	public void touch_menu() {
		se_btn();
        GameObject.Find("sceneManager").SendMessage("start_menu");
	}
	public void touch_menuSelect() {
		se_btn();
        Application.LoadLevel("title");
        // timeScale is global and survives the scene load, so it is set back to 1 so that the
        // loaded scene is not frozen.
        Time.timeScale = 1;
	}
	public void touch_menuRetry() {
		se_btn();
        touch_menuRetry2();
	}
    /// <summary>
    /// Used without the button sound. end_stage is sent to the current scene's sceneManager before
    /// the reload is requested.
    /// </summary>
    public void touch_menuRetry2() {
        GameObject.Find("sceneManager").SendMessage("end_stage");
        Application.LoadLevel(Application.loadedLevelName);
        Time.timeScale = 1;
    }
    public void touch_menuSound() {
        se_btn();
        // The sound toggle is delegated to the button object's own touchHandler.
        GameObject.Find("canvasRoot/menuBase/btnRsSound").SendMessage("touchHandler");
    }
	public void touch_menuHelp() {
		se_btn();
        GameObject.Find("sceneManager").SendMessage("start_help");
	}
	public void touch_helpOk() {
		se_btn();
        GameObject.Find("sceneManager").SendMessage("end_help");
	}
	public void touch_menuClose() {
		se_btn();
        GameObject.Find("sceneManager").SendMessage("end_menu");
	}

	public void touch_resultSelect() {
		se_btn();
		if (!KeyController.isViewSelect) 
		{
            // The continuation is named by a string, so renaming touch_resultSelect2 would break
            // this call.
            GameObject.Find("sceneManager").GetComponent<BannerController>().show_interstitial(this.gameObject, "touch_resultSelect2");
		} 
		else 
		{
            touch_resultSelect2();
		}
	}
    public void touch_resultSelect2() {
        Application.LoadLevel("title");
    }
	public void touch_resultRetry() {
		se_btn();
        GameObject.Find("sceneManager").SendMessage("end_stage");
		Application.LoadLevel(Application.loadedLevelName);
	}
	public void touch_resultNext() {
		se_btn();
		if (!KeyController.isViewSelect) 
		{
            GameObject.Find("sceneManager").GetComponent<BannerController>().show_interstitial(this.gameObject, "touch_resultNext2");
		} 
		else 
		{
            touch_resultNext2();
		}
	}
    public void touch_resultNext2() {
		// The next stage is found by name, for example nowGameStageN 3 loads the scene "game4".
		Application.LoadLevel("game" + (Index.nowGameStageN + 1));
    }
	public void touch_resultSNS1() {
		se_btn();
		// The whole message, text and links together, goes in the first argument; the other two
		// are null.
		SocialConnector.Share(get_appUrl(), 
                              null, 
                              null);
	}
	public void touch_resultSNS2() {
		se_btn();
		// Android shares the game name with the Play Store link as a separate argument, and iPhone
		// shares the combined text. Any other OS shares nothing.
		if (SystemInfo.operatingSystem.Contains("Android")) 
		{
			string gameName = Application.systemLanguage == SystemLanguage.Japanese 
                ? "アプリ「コロッコトロッコ」"
                : "Crocco Truck";
			string gameUrl = Application.systemLanguage == SystemLanguage.Japanese 
                ? "https://play.google.com/store/apps/details?id=com.norvivio.corocco&hl=ja"
                : "https://play.google.com/store/apps/details?id=com.norvivio.corocco";
			SocialConnector.Share(gameName, 
                                  gameUrl, 
                                  null);
		}
		else if (SystemInfo.operatingSystem.Contains("iPhone")) 
		{
			SocialConnector.Share(get_appUrl(), 
                                  null, 
                                  null);
		}
	}


	/// <summary>
	/// The text is built from language and platform. In Japanese it includes the stage number. Both
	/// store links are appended, with the running platform's link first. For example, Japanese on
	/// Android at stage 5 gives "ステージ5クリア！ アプリ「コロッコトロッコ」 \n[Android] " plus the jp Android URL,
	/// then " \n[iPhone] " plus the jp iOS URL. On any other OS only the title is returned.
	/// </summary>
	private string get_appUrl() {
		string fullUrl;
		string gameUrl_and;
		string gameUrl_ios;
		if (Application.systemLanguage == SystemLanguage.Japanese) 
		{
			fullUrl = "ステージ" + Index.nowGameStageN + "クリア！ アプリ「コロッコトロッコ」";
			gameUrl_and = " \n[Android] " + url_and_jp;
			gameUrl_ios = " \n[iPhone] " + url_ios_jp;
		}
		else 
		{
			fullUrl = "Crocco Truck";
			gameUrl_and = " \n[Android] " + url_and_us;
			gameUrl_ios = " \n[iPhone] " + url_ios_us;
		}
		if (SystemInfo.operatingSystem.Contains("Android")) 
		{
			fullUrl += gameUrl_and + gameUrl_ios;
		}
		else if (SystemInfo.operatingSystem.Contains("iPhone")) 
		{
			fullUrl += gameUrl_ios + gameUrl_and;
		}

		return fullUrl;
	}

	private void se_btn() {
        // Needs an active object at "sound/se" that carries a SoundSE component.
        GameObject.Find("sound/se").gameObject.GetComponent<SoundSE>().set_se("s13", 1);
	}
}
