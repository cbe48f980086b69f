/*
 * One leaderboard entry: the player who made it and the score.
 */
using UnityEngine.SocialPlatforms;

namespace DORVEZA.Social.Game
{
	public class DORVEZAUserScore
	{
		public IUserProfile user;
		public IScore score;
	}
}
