// Stand-in for UnityEngine's RemoteSettings: no server; ForceUpdate raises Updated and every getter gives its default.
using System;

namespace UnityEngine
{
	public static class RemoteSettings
	{
		public delegate void UpdatedEventHandler();

		public static event UpdatedEventHandler Updated;

		public static void ForceUpdate()
		{
			Updated?.Invoke();
		}

		public static int GetInt(string key, int defaultValue) => defaultValue;
		public static bool GetBool(string key, bool defaultValue) => defaultValue;
	}
}
