/// <summary>
/// Level manager's state carried from the menu into the mission.
/// </summary>
public class LMC
{
	public static LevelData currentLevelData;
}
