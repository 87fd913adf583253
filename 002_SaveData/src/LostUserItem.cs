/// <summary>
/// Holds a string key paired with an integer floor value.
/// </summary>
public class LostUserItem
{
	public string key;

	public int floor;
}
