// Stand-in for UnityEngine.SocialPlatforms.GameCenter: the namespace only; there is no Game Center here.
namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
	}
}
