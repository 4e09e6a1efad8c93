using UnityEngine;
using System.Collections;

/// <summary>
/// One level button of the level select; its object is named by its level number. It opens once
/// the player's XP reaches unlockXP. MaxUnlockedLevel is the highest level open on any button.
/// </summary>
public class LevelButtonController : MonoBehaviour
{
	public static int MaxUnlockedLevel = 1;
	
	public int unlockXP;
	
	public GameObject lockIcon;
	
	public bool isUnlocked;
	
	public int Level {
		get { return int.Parse (gameObject.name); }
	}
	
	public void SetUnlocked (bool unlocked)
	{
		isUnlocked = unlocked;
		lockIcon.SetActive (!unlocked);
		if (unlocked && Level > MaxUnlockedLevel) {
			MaxUnlockedLevel = Level;
		}
	}
	
	/// <summary>
	/// The button's message: selects its level for the menu's Play. As the menu's own shortcut
	/// does, the XP of the next level is read from the button named by the next number.
	/// </summary>
	void OnLevelPressed ()
	{
		if (!isUnlocked) {
			return;
		}
		Constants.Selected_Level = Level;
		LMC.currentLevelData = LevelDataLoader.Instance.getLevelData (Constants.CURRENT_EPISODE, Level - 1);
		Transform next = transform.parent.FindChild ((Level + 1).ToString ());
		if (next != null) {
			Constants.NextLevelExp = next.GetComponent<LevelButtonController> ().unlockXP;
		}
	}
}
