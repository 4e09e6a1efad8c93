// Stand-in for the game server (plain stand-in, no network): each call is answered from the
// player's own saved state, one frame later from a coroutine on the calling script (or at once
// when the caller has no active object). The server and the game share the saved state, so the
// server checks a purchase and the caller takes the coins, as the game's scripts do.

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerCallHandler
{
	public const int REFILL_PRICE = 10;
	const string NETWORK_ERROR = "Could not reach the server";

	/// <summary>
	/// Set only by tests: the next call answers NetworkError.
	/// </summary>
	public static bool FailNext;

	// The other players of the leaderboard and their kill points.
	static readonly string[] boardNames = { "Kraken", "Seawolf", "Ironclad", "Typhoon", "Corsair", "Harpoon", "Barracuda",
		"Tempest", "Marlin", "Frigate", "Riptide", "Anchor", "Gale", "Mariner", "Squall", "Buoy", "Drift", "Pebble", "Ripple", "Skiff" };
	static readonly int[] boardPoints = { 5200, 3900, 2600, 1800, 1350, 1000, 760, 540, 400, 290,
		210, 150, 110, 80, 55, 40, 25, 15, 8, 3 };

	public static void PrintMessageInLog (string message)
	{
		Debug.Log ("Server: " + message);
	}

	/// <summary>
	/// Ranks the player's kill points among the table's. Each band's figure is the kill points of
	/// the last place inside that top share.
	/// </summary>
	public static void LoadLeaderboard (MonoBehaviour owner, int type, Action<ServerConstants.ResponceStatusCodes, string, LeaderBoard, List<LeaderBoardNewsBo>> callback)
	{
		if (Failing ()) {
			Answer (owner, ServerConstants.ResponceStatusCodes.NetworkError, NETWORK_ERROR, delegate {
				callback (ServerConstants.ResponceStatusCodes.NetworkError, NETWORK_ERROR, null, null);
			});
			return;
		}
		LeaderBoard board = new LeaderBoard ();
		board.count = Constants.CachedServerData_GangBO.killPoints;
		List<LeaderBoardNewsBo> ranking = board.MonthlyRewardLeaderBoard;
		for (int i = 0; i < boardNames.Length; i++) {
			ranking.Add (new LeaderBoardNewsBo (0, boardNames [i], boardPoints [i]));
		}
		ranking.Add (new LeaderBoardNewsBo (0, "You", board.count));
		ranking.Sort ((a, b) => b.killPoints.CompareTo (a.killPoints));
		for (int i = 0; i < ranking.Count; i++) {
			ranking [i].rank = i + 1;
		}
		board.Top1Percent = BandPoints (ranking, 0.01f);
		board.Top5Percent = BandPoints (ranking, 0.05f);
		board.Top20Percent = BandPoints (ranking, 0.2f);
		board.Top50Percent = BandPoints (ranking, 0.5f);
		DateTime now = DateTime.Now;
		DateTime nextMonth = new DateTime (now.Year, now.Month, 1).AddMonths (1);
		board.MonthlyRemainingSeconds = (long)(nextMonth - now).TotalSeconds;
		List<LeaderBoardNewsBo> news = ranking.GetRange (0, 3);
		string message = "Leaderboard of " + ranking.Count + " players";
		Answer (owner, ServerConstants.ResponceStatusCodes.Success, message, delegate {
			callback (ServerConstants.ResponceStatusCodes.Success, message, board, news);
		});
	}

	static int BandPoints (List<LeaderBoardNewsBo> ranking, float share)
	{
		int places = Mathf.Max (1, Mathf.CeilToInt (share * ranking.Count));
		return ranking [places - 1].killPoints;
	}

	/// <summary>
	/// A refill (1 health, 2 energy) costs REFILL_PRICE gold.
	/// </summary>
	public static void BuyRefill (MonoBehaviour owner, int itemId, Action<ServerConstants.ResponceStatusCodes, string, int> callback)
	{
		ServerConstants.ResponceStatusCodes code = ServerConstants.ResponceStatusCodes.Success;
		string message = "Refill bought";
		if (Failing ()) {
			code = ServerConstants.ResponceStatusCodes.NetworkError;
			message = NETWORK_ERROR;
		} else if (ServerPreference.GetGold () < REFILL_PRICE) {
			code = ServerConstants.ResponceStatusCodes.StoreNotEnoughGold;
			message = "Not enough gold";
		}
		Answer (owner, code, message, delegate {
			callback (code, message, itemId);
		});
	}

	/// <summary>
	/// Accepts the mission while the saved energy holds one unit; the game spends it when loading.
	/// The figures sent along are not needed by the stand-in.
	/// </summary>
	public static void SyncMissionStart (MonoBehaviour owner, float energy, float health, float timeScale, int missionType, int level, Action<ServerConstants.ResponceStatusCodes, string> callback)
	{
		ServerConstants.ResponceStatusCodes code = ServerConstants.ResponceStatusCodes.Success;
		string message = "Mission " + level + " started";
		if (Failing ()) {
			code = ServerConstants.ResponceStatusCodes.NetworkError;
			message = NETWORK_ERROR;
		} else if (!EnergyManager.HasEnoughEnergyToPlay ()) {
			code = ServerConstants.ResponceStatusCodes.NotEnoughEnergy;
			message = "Not enough energy";
		}
		Answer (owner, code, message, delegate {
			callback (code, message);
		});
	}

	/// <summary>
	/// Weapons are numbered from 1. With discounted 1 the promo weapon costs its discounted price,
	/// otherwise a gun costs its store price, in coins (gold) or cash by its price type.
	/// </summary>
	public static void BuyWeapon (MonoBehaviour owner, int weaponId, int discounted, Action<ServerConstants.ResponceStatusCodes, string, int> callback)
	{
		Constants.WeaponBO promo = Constants.discountedWeaponInfo;
		long price = STATCONSTANTS.gunPurchasePrice [weaponId - 1];
		if (discounted == 1 && promo != null && promo.id == weaponId) {
			price = promo.discountedbuyingAmount;
		}
		bool inCoins = STATCONSTANTS.gunPurchasePriceType [weaponId - 1] == 2;
		ServerConstants.ResponceStatusCodes code = ServerConstants.ResponceStatusCodes.Success;
		string message = "Weapon bought";
		if (Failing ()) {
			code = ServerConstants.ResponceStatusCodes.NetworkError;
			message = NETWORK_ERROR;
		} else if (inCoins && Constants.getPlayerCoins () < price) {
			code = ServerConstants.ResponceStatusCodes.StoreNotEnoughGold;
			message = "Not enough gold";
		} else if (!inCoins && Constants.getPlayerCash () < price) {
			code = ServerConstants.ResponceStatusCodes.StoreNotEnoughCash;
			message = "Not enough cash";
		}
		Answer (owner, code, message, delegate {
			callback (code, message, weaponId);
		});
	}

	static bool Failing ()
	{
		bool fail = FailNext;
		FailNext = false;
		return fail;
	}

	static void Answer (MonoBehaviour owner, ServerConstants.ResponceStatusCodes code, string message, Action answer)
	{
		PrintMessageInLog (code + ": " + message);
		if (owner != null && owner.gameObject.activeInHierarchy) {
			owner.StartCoroutine (AnswerNextFrame (answer));
		} else {
			answer ();
		}
	}

	static IEnumerator AnswerNextFrame (Action answer)
	{
		yield return null;
		answer ();
	}
}
