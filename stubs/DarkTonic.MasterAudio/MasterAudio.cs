// Stand-in for the MasterAudio package: only its namespace, which a script imports without using anything from it.
namespace DarkTonic.MasterAudio
{
	public static class MasterAudio { }
}
