/*
 * Shows objBackground only while the scene manager reports one of the scenes in listPlayScene. It
 * checks every frame and calls SetActive only when the state needs to change.
 */
using UnityEngine;

public class MBSceneBackground : MonoBehaviour {

    public GameObject objBackground;

    /// <summary>
    /// Scenes that show the background; a null or empty list would make every scene show it.
    /// </summary>
    MB_SCENE[] listPlayScene = new MB_SCENE[]
    {
        MB_SCENE._100_CHARACTER_MANAGE,
        MB_SCENE._200_DICE_MANAGE,
        MB_SCENE._402_STORE_BUILDING,
        MB_SCENE._401_STORE_CHARACTER,
        MB_SCENE._404_STORE_GOLD,
        MB_SCENE._405_STORE_GEM,
        MB_SCENE._403_STORE_ENERGY,
        MB_SCENE._540_MISSION_FRIEND,
        MB_SCENE._012_WAIT_ROOM,
    };

    void Update()
    {
        MB_SCENE nCurSceneID = MBSceneManager.Instance().GetCurrentScene();

        bool bPlayScene = CanPlayScene(nCurSceneID);

        if(bPlayScene)
        {
            if (objBackground != null)
            {

                // Comparing activeSelf first avoids calling SetActive every frame.
                if (objBackground.activeSelf == false)
                {
                    objBackground.SetActive(true);
                }
            }
        }
        else
        {
            if (objBackground != null)
            {
                if (objBackground.activeSelf == true)
                {
                    objBackground.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Linear search that returns true on a match, and also for a null or empty list.
    /// </summary>
    bool CanPlayScene(MB_SCENE sceneId)
    {
        if(listPlayScene == null)
        {
            return true;
        }
        if(listPlayScene.Length == 0)
        {
            return true;
        }

        for(int i=0; i<listPlayScene.Length; i++)
        {
            if(listPlayScene[i] == sceneId)
            {
                return true;
            }
        }

        return false;
    }
}
