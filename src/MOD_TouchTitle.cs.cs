/*
 * Handles the title screen buttons. Each plays the button sound, then loads a stage scene, opens a
 * Play Store page, or forwards a menu, help or sound message as the in-game handlers do.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TouchTitle : MonoBehaviour {
	
    void Start() {
    }

    void Update() {
    }

    /// <summary>
    /// The stage number comes from the button's argument, for example 3 loads the scene "game3".
    /// </summary>
    public void touch_stg(int i) {
        Debug.Log("touch_stage" + i);
        se_btn();
        Application.LoadLevel("game" + i);
    }

    public void touch_menu() {
        se_btn();
        GameObject.Find("sceneManager").SendMessage("start_menu");
    }
	public void touch_game() {
        se_btn();
		Application.OpenURL("market://details?id=com.norvivio.soccerpeople");
	}
	public void touch_review() {
        se_btn();
		Application.OpenURL("market://details?id=com.norvivio.corocco");
	}
	public void touch_menuSound() {
        se_btn();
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

	private void se_btn() {
		GameObject.Find("sound/se").gameObject.GetComponent<SoundSE>().set_se("s13", 1);
	}
}
