/*
 * Hooks its UIButton to a back action that forwards to the main frame's back-key handler, except
 * on the main menu.
 */
using UnityEngine;

public class MBSceneBackButton : MonoBehaviour
{
	void Start()
	{
		MBNGUIUtil.SetButtonCallback(this.gameObject.GetComponent<UIButton>(), onClickedButtonBack);
	}
	
	public void onClickedButtonBack()
	{
		if(MBSceneManager.Instance().GetCurrentScene() != MB_SCENE._010_MAIN_MENU)
		{
			MBGlobal.Instance().m_MainFrame.OnClickedBackKey();
		}
	}
}
