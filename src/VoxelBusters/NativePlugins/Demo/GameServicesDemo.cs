/*
 * Game services demo deriving from NPDisabledFeatureDemo that holds leaderboard and achievement
 * state. It has a serialized time scope and a result cap of 20, the current leaderboard and its
 * IDs, list indices starting at -1, and empty ID arrays.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins.Demo
{
    public class GameServicesDemo : NPDisabledFeatureDemo
    {
        [SerializeField]
		[Header("Leaderboard Properties")]
		private eLeaderboardTimeScope m_timeScope;
		private Leaderboard m_curLeaderboard;
		private string m_curLeaderboardGID;
		private string m_curAchievementGID;
		[SerializeField]
		private int m_maxScoreResults = 20;
		private int m_curLeaderboardGIDIndex = -1;
		private string[] m_leaderboardGIDList = new string[0];
		private int m_curAchievementGIDIndex = -1;
		private string[] m_achievementGIDList = new string[0];
    }
}
