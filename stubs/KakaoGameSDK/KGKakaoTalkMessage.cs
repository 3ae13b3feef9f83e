// Stand-in for the Kakao game SDK (namespace Kakaogame.SDK): KakaoTalk game messages and invitations.
// Nothing is sent: each message is recorded in SentMessages (a test can read it) and answered as sent.
using System;
using System.Collections.Generic;

namespace Kakaogame.SDK
{
	public static class KGKakaoTalkMessage
	{
		public class SentMessage
		{
			public bool isInvite;
			public string receiverUuid;
			public string templateId;
			public Dictionary<string, string> args;
		}

		public static readonly List<SentMessage> SentMessages = new List<SentMessage>();

		public static void SendGameMessage(KGKakaoProfile receiver, string templateId, Dictionary<string, string> args, Action<KGResult> callback)
		{
			Send(false, receiver, templateId, args, callback);
		}

		public static void SendInviteMessage(KGKakaoProfile receiver, string templateId, Dictionary<string, string> args, Action<KGResult> callback)
		{
			Send(true, receiver, templateId, args, callback);
		}

		private static void Send(bool isInvite, KGKakaoProfile receiver, string templateId, Dictionary<string, string> args, Action<KGResult> callback)
		{
			KGResult error = KGSession.CheckLoggedIn();
			if (error == null)
			{
				SentMessages.Add(new SentMessage
				{
					isInvite = isInvite,
					receiverUuid = receiver != null ? receiver.uuid : null,
					templateId = templateId,
					args = args != null ? new Dictionary<string, string>(args) : new Dictionary<string, string>()
				});
			}
			KGSession.Answer(callback, error);
		}
	}
}
