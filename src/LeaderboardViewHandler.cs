using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The leaderboard screen: a news page with the best players and a monthly page with the month's
/// ranking, the player's kill points and the time left in the month.
/// </summary>
public class LeaderboardViewHandler : MonoBehaviour
{
	public GameObject newsView;
	
	public GameObject monthlyView;
	
	public TextMesh newsText;
	
	public TextMesh rankingText;
	
	public TextMesh killPointsText;
	
	public TextMesh remainingTimeText;
	
	public void SetupLeaderboard (LeaderBoard board, long remainingSeconds, List<LeaderBoardNewsBo> ranking, int type, List<LeaderBoardNewsBo> news)
	{
		killPointsText.text = board.count.ToString ();
		TimeSpan left = TimeSpan.FromSeconds (remainingSeconds);
		remainingTimeText.text = left.Days + "d " + left.Hours + "h";
		rankingText.text = Lines (ranking);
		newsText.text = Lines (news);
	}
	
	/// <summary>
	/// One line a player, e.g. "3. Ironclad 2600".
	/// </summary>
	string Lines (List<LeaderBoardNewsBo> players)
	{
		string text = string.Empty;
		foreach (LeaderBoardNewsBo player in players) {
			text += player.rank + ". " + player.name + " " + player.killPoints + "\n";
		}
		return text;
	}
	
	public void OnMonthlyPressed ()
	{
		newsView.SetActive (false);
		monthlyView.SetActive (true);
	}
}
