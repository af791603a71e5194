/*
 * Pauses time when the scene starts and shows a start window whose image depends on the system
 * language. The OK handler hides the window, sets time back to 1 and plays the button sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinStart : MonoBehaviour {

    public GameObject startWin;
    public Sprite imgE;
    public Sprite imgC_H;

    void Start() {
        Time.timeScale = 0;

        // Japanese keeps the sprite already set in the scene, Chinese gets imgC_H and every other
        // language gets imgE.
        if (Application.systemLanguage == SystemLanguage.Japanese) 
        {
        } 
        else if (Application.systemLanguage == SystemLanguage.Chinese) 
        {
            startWin.transform.Find("start_win").GetComponent<Image>().sprite = imgC_H;
        } 
        else 
        {
            startWin.transform.Find("start_win").GetComponent<Image>().sprite = imgE;
        }

        startWin.SetActive(true);
    }

    void Update() {
    }

    public void touch_startWin_ok() {
        snd_startWin();
        GameObject.Find("sound/se").gameObject.GetComponent<SoundSE>().set_se("s13",1);
    }
    public void snd_startWin() {
        startWin.SetActive(false);
        Time.timeScale = 1;
    }
}
