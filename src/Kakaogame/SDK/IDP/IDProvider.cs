/*
 * Initialize, Login, Logout, Unregister and Refresh each take an Action<bool> callback instead of
 * returning a value, and three read-only properties expose the session.
 */
using System;

namespace Kakaogame.SDK.IDP
{
	internal interface IDProvider
	{
		// Offer Apis
		void Initialize(Action<bool> callback);
		void Login(Action<bool> callback);
		void Logout(Action<bool> callback);
		void Unregister(Action<bool> callback);
		void Refresh(Action<bool> callback);

		// Properties
		string accessToken { get; }
		string userId { get; }
		bool isAuthorized { get; }
	}
}
