/*
 * Sets the shared GameCamera target index from a character name and the current stage, then has
 * this object's GameCamera switch view.
 */
using UnityEngine;

public class GameCameraChanger : MonoBehaviour
{
    private GameCamera gCamera;

    void Start()
    {
        gCamera = this.gameObject.GetComponent<GameCamera>();
    }

    public void CameraPointChange(string nameStr)
    {
        if (nameStr == "norio")
        {
            GameCamera.targetN = 0;
        }

        // For "norio", stages 1, 2 and 8 replace the default target 0 with 1; other names leave
        // targetN unchanged.
        switch (Index.nowGameStageN)
        {
            case 1:
            case 2:
            case 8:
                if (nameStr == "norio")
                {
                    GameCamera.targetN = 1;
                }
                break;
        }

        gCamera.CameraChangeTwo();
    }
}
