// Stand-in for UnityEngine.SocialPlatforms: the local player of a sign-in service.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}
