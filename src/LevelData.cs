/// <summary>
/// One mission: its episode and its number counted over all episodes (episode two starts at 11).
/// </summary>
public class LevelData
{
	public const int LEVELS_PER_EPISODE = 10;

	public int episode;
	public int levelNumber;

	public LevelData (int episode, int index)
	{
		this.episode = episode;
		levelNumber = (episode - 1) * LEVELS_PER_EPISODE + index + 1;
	}
}
