/// <summary>
/// Lazily created singleton that owns one shared PlayerEquipmentsData, built only on the first
/// GetInstance call.
/// </summary>
public class PlayerEquipmentsManager
{
	public static PlayerEquipmentsManager instance;

	private static PlayerEquipmentsData _playerEquipmentsData;

	public PlayerEquipmentsManager()
	{
	}

	public static PlayerEquipmentsManager GetInstance()
	{
		if (instance == null)
		{
			instance = new PlayerEquipmentsManager();
			_playerEquipmentsData = new PlayerEquipmentsData();
		}
		return instance;
	}

	public PlayerEquipmentsData GetPlayerEquipmentsData()
	{
		// Null until GetInstance has created the instance.
		return _playerEquipmentsData;
	}
}
