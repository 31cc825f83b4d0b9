/// <summary>
/// Holds one weapon pack offer: product id, pack name, missile and cannon names with their counts,
/// gold, price text and sallText. The constructor takes the missile arguments before the cannon
/// ones, which differs from the field order.
/// </summary>
public class PackWeapon
{
	public string productId;

	public string packName;

	public string cannonName;

	public int cannonCount;

	public string missileName;

	public int missileCount;

	public int gold;

	public string price;

	public string sallText;

	public PackWeapon(string productId, string packName, string missileName, int missileCount, string cannonName, int cannonCount, int gold, string price, string sallText)
	{
		this.productId = productId;
		this.packName = packName;
		this.cannonName = cannonName;
		this.cannonCount = cannonCount;
		this.missileName = missileName;
		this.missileCount = missileCount;
		this.gold = gold;
		this.price = price;
		this.sallText = sallText;
	}
}
