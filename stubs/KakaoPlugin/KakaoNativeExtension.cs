// Stand-in for the older Kakao Unity plug-in's native bridge (KakaoNativeExtension): KakaoTalk link messages
// are not sent but recorded in SentLinkMessages (a test can read them) and answered as sent; the token
// cache keeps the tokens it is given.
using System;
using System.Collections.Generic;

public class KakaoNativeExtension
{
	public class LinkMessage
	{
		public string templateId;
		public string receiverId;
		public string imagePath;
		public string executeUrl;
		public Dictionary<string, string> metaInfo;
	}

	private static KakaoNativeExtension s_instance;

	public static KakaoNativeExtension Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new KakaoNativeExtension();
			return s_instance;
		}
	}

	public readonly List<LinkMessage> SentLinkMessages = new List<LinkMessage>();

	private string m_accessToken;
	private string m_refreshToken;

	public void SendLinkMessage(string templateId, string receiverId, string imagePath, string executeUrl,
		Dictionary<string, string> metaInfo, Action onSuccess, Action<string, string> onError)
	{
		SentLinkMessages.Add(new LinkMessage
		{
			templateId = templateId,
			receiverId = receiverId,
			imagePath = imagePath,
			executeUrl = executeUrl,
			metaInfo = metaInfo != null ? new Dictionary<string, string>(metaInfo) : new Dictionary<string, string>()
		});
		if (onSuccess != null)
			onSuccess();
	}

	public void updateTokenCache(string accessToken, string refreshToken)
	{
		m_accessToken = accessToken;
		m_refreshToken = refreshToken;
	}

	public bool hasValidTokenCache()
	{
		return !string.IsNullOrEmpty(m_accessToken);
	}
}
