/// <summary>
/// Plain id and name pair.
/// </summary>
public class TowerParams
{
	public int id;
	public string name;
}
