// Stand-in for the game server's leaderboard answer (plain stand-in, no network): the player's
// kill points against the kill points needed for each top band, the month's ranking and time left.

using System.Collections.Generic;

public class LeaderBoard
{
	/// <summary>
	/// The player's kill points.
	/// </summary>
	public int count;
	public int Top1Percent;
	public int Top5Percent;
	public int Top20Percent;
	public int Top50Percent;
	public long MonthlyRemainingSeconds;
	/// <summary>
	/// This month's ranking, best first, the player included.
	/// </summary>
	public List<LeaderBoardNewsBo> MonthlyRewardLeaderBoard = new List<LeaderBoardNewsBo> ();
}

/// <summary>
/// One player's line in a ranking or the news.
/// </summary>
public class LeaderBoardNewsBo
{
	public int rank;
	public string name;
	public int killPoints;

	public LeaderBoardNewsBo (int rank, string name, int killPoints)
	{
		this.rank = rank;
		this.name = name;
		this.killPoints = killPoints;
	}
}
