using UnityEngine;

/// <summary>
/// State of the AI seats' chat lines: what the last land event was (Aistate), whom it concerns
/// (AiTarget) and which seats are involved (AiOrder, LandOrder). PlayAiChatting shows a line in
/// the chat of the current scene.
/// </summary>
public class MBAiChatData
{
	public FM_INGAME_AICHAT_STATE Aistate;
	public FM_INGAME_CHAT_TARGET AiTarget;
	public int AiOrder;
	public int LandOrder;

	public void Init()
	{
		Aistate		= default(FM_INGAME_AICHAT_STATE);
		AiTarget	= default(FM_INGAME_CHAT_TARGET);
		AiOrder		= 0;
		LandOrder	= 0;
	}

	/// <summary>
	/// Shows the chat line of the seat nOrder in the given scene, when AI chatting is on and that
	/// scene is the current one. bEnd marks the last line of a sequence, after which the state is
	/// cleared.
	/// </summary>
	public void PlayAiChatting(int nOrder, FM_AI_CHATTINGTYPE eChatType, int nCharIdx, MB_SCENE eScene, string strChat, int nIdx, bool bEnd)
	{
		if (MBConst.AI_CHATTING_ONOFF && MBSceneManager.Instance().GetCurrentScene() == eScene)
		{
			MBSceneUIState state = MBSceneManager.Instance().GetCurrentSceneState();
			FMChat chat = (state != null) ? state.GetComponentInChildren<FMChat>(true) : null;

			if (chat != null)
			{
				chat.PlayEmoTicon(nCharIdx, (int)eChatType, nIdx, (MB_CHESSMAN)nOrder, strChat);
			}
		}

		if (bEnd)
			Init();
	}
}
