/// <summary>
/// Holds one item's master data, looked up by ID at construction.
/// </summary>
public class ItemParameters {

	public ItemMasterData master;

	public ItemParameters( string itemID ){

		this.master = ItemMasterManager.GetInstance().GetMasterData( itemID );
	
	}
}
