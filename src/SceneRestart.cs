/*
 * On Start, tears down the plugin manager, scene data and any common UI, flags the title scene for
 * a fresh start, then loads the common scene asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneRestart : MonoBehaviour {
	// Use this for initialization
	void Start () {
        PCPluginManager.Instance.DestroyPluginManager();

        MBSceneManager.Instance().SceneInitData();
        
        if (MBCommonUIManager.Instance != null)
        {
            MBCommonUIManager.Instance.DestroyCommonUI();
        }

        Scene002Title.m_bReSetStart = true;
        Scene002Title.bLoaded = false;
        SceneManager.LoadSceneAsync(MBSceneManager.Instance().GetSceneName(MB_SCENE._000_COMMON));
    }
}
