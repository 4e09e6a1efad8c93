using UnityEngine;

/// <summary>
/// Tags, the flags carried between scenes, one mission's running values, and the player's
/// currencies and unlocked guns.
/// </summary>
public class Constants
{
	public const string TANK3D_TAG_PLAYER = "PlayerTank";
	public const string TANK3D_TAG_ENEMY = "EnemyTank";
	public const string TANK3D_TAG_SAM = "Submarine";
	public const string TANK3D_TAG_AIRATTACK = "AirAttack";
	public const string TANK3D_TAG_COURRIER = "Courrier";

	// Mines upgrade levels at which the second and third sets of rings are laid.
	public const int LV_AIRSTRIKE_2 = 2;
	public const int LV_AIRSTRIKE_3 = 3;

	public const int START_CASH = 1000;

	public enum Android_Scene
	{
		MENU,
		STORE,
		GAMEPLAY}
	;

	public static Android_Scene Current_Scene = Android_Scene.MENU;

	public static int Selected_Level = 1;
	public static int CURRENT_EPISODE = 1;
	public static int NextLevelExp;

	// Flags carried from one scene into the next.
	public static bool FromNext;
	public static bool FromNextOrMenu;
	public static bool isComingFromGameplay;
	public static bool isComingFromTutorial;
	public static bool isBackButtonDisabled;
	public static bool LevelSwitchFromMenu;
	public static bool ShouldShowLevelUp;
	public static bool IsBossLevel;

	// Purchase flow: the analytics path and which currency the purchase screen shows.
	public static string IAPEventFlowString = "";
	public static bool CashSelected;

	// The promo weapon: tried in a mission, then offered once at a discount.
	public static WeaponBO discountedWeaponInfo = new WeaponBO (5, "Hunter", 100, 50);
	public static bool shouldShowPromoWeapon = true;
	public static bool hasPlayedWithPromo;
	public static bool retryWithPromoTank;

	// One mission's running values, cleared by reset.
	public static int currentCash;
	public static int currentCoin;
	public static int Bullet_Fired;
	public static int EnemiesThatTookMoreThanTwoHits;
	public static bool PlayerWasHeavilyDamaged;

	public static GangBO CachedServerData_GangBO = new GangBO ();

	public static void reset ()
	{
		currentCash = 0;
		currentCoin = 0;
		Bullet_Fired = 0;
		EnemiesThatTookMoreThanTwoHits = 0;
		PlayerWasHeavilyDamaged = false;
		IsBossLevel = false;
	}

	/// <summary>
	/// Coins are the gold kept by the server preference.
	/// </summary>
	public static int getPlayerCoins ()
	{
		return ServerPreference.GetGold ();
	}

	public static void decrementPlayerCoins (int coins)
	{
		ServerPreference.AddGold (-coins);
	}

	public static int getPlayerCash ()
	{
		return PlayerPrefs.GetInt ("Cash", START_CASH);
	}

	public static void incrementPlayerCash (int cash)
	{
		PlayerPrefs.SetInt ("Cash", getPlayerCash () + cash);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Guns are numbered from 1; the first is owned from the start.
	/// </summary>
	public static bool getIsGunUnLocked (int gun)
	{
		return PlayerPrefs.GetInt ("GunUnlocked" + gun, gun == 1 ? 1 : 0) == 1;
	}

	public static void setIsGunUnLocked (int gun, bool unlocked)
	{
		PlayerPrefs.SetInt ("GunUnlocked" + gun, unlocked ? 1 : 0);
		PlayerPrefs.Save ();
	}

	public static void DrawDebugLine (Vector3 from, Vector3 to)
	{
		Debug.DrawLine (from, to);
	}

	/// <summary>
	/// A store weapon as the server describes it: its number (from 1) and full and discounted prices.
	/// </summary>
	public class WeaponBO
	{
		public long id;
		public string name;
		public long buyingAmount;
		public long discountedbuyingAmount;

		public WeaponBO (long id, string name, long buyingAmount, long discountedbuyingAmount)
		{
			this.id = id;
			this.name = name;
			this.buyingAmount = buyingAmount;
			this.discountedbuyingAmount = discountedbuyingAmount;
		}
	}

	/// <summary>
	/// The player's record on the server, read from and written to the saved state.
	/// </summary>
	public class GangBO
	{
		public int experiencePoints {
			get { return ServerPreference.GetXP (); }
			set { ServerPreference.SetXP (value); }
		}

		public int killPoints {
			get { return PlayerPrefs.GetInt ("KillPoints", 0); }
			set {
				PlayerPrefs.SetInt ("KillPoints", value);
				PlayerPrefs.Save ();
			}
		}
	}
}
