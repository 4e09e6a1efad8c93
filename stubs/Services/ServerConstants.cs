// Stand-in for the game server's client constants: the status codes its answers carry
// (plain stand-in, no network).

public class ServerConstants
{
	public enum ResponceStatusCodes
	{
		Success,
		NotEnoughEnergy,
		StoreNotEnoughCash,
		StoreNotEnoughGold,
		NetworkError
	}
}
