/// <summary>
/// Hands out the level data of an episode's level (index from 0).
/// </summary>
public class LevelDataLoader
{
	static LevelDataLoader instance;

	public static LevelDataLoader Instance {
		get {
			if (instance == null) {
				instance = new LevelDataLoader ();
			}
			return instance;
		}
	}

	public LevelData getLevelData (int episode, int index)
	{
		return new LevelData (episode, index);
	}
}
