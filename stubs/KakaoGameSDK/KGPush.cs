// Stand-in for the Kakao game SDK (namespace Kakaogame.SDK): the push options (day/night) and the coupon
// popup. Push settings are kept in memory (on until turned off); the coupon popup answers as closed.
using System;
using System.Collections.Generic;

namespace Kakaogame.SDK
{
	public enum KGPushOption
	{
		DAY,
		NIGHT
	}

	public static class KGPush
	{
		private static readonly Dictionary<KGPushOption, bool> s_enabled = new Dictionary<KGPushOption, bool>();

		public static bool GetEnableState(KGPushOption option)
		{
			bool enabled;
			return s_enabled.TryGetValue(option, out enabled) ? enabled : true;
		}

		public static void SetEnableState(KGPushOption option, bool enabled, Action<KGResult> callback)
		{
			s_enabled[option] = enabled;
			KGSession.Answer(callback, null);
		}

		internal static void Reset()
		{
			s_enabled.Clear();
		}
	}

	public static class KGCoupon
	{
		public static void ShowCouponPopup(Action<KGResult> callback)
		{
			KGSession.Answer(callback, null);
		}
	}
}
