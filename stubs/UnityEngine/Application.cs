// Stand-in for UnityEngine's Application: paths, version, platform and quitting for a desktop player.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
	}

	public static class Application
	{
		static string dataPath = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ArcheryGame");

		// settable (for tests); the folder exists once read, as on a device
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		public static string version => "1.0";
		// a desktop player; settable so a test can act as a phone
		public static RuntimePlatform platform { get; set; } = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
			: OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static bool isMobilePlatform => platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android;

		public static void Quit() { Player.QuitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("Vibrate"); }
	}
}
