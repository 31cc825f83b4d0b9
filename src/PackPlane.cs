/// <summary>
/// Holds one plane pack offer: product id, plane name, pack name and price text, each stored as
/// passed to the constructor.
/// </summary>
public class PackPlane
{
	public string productId;

	public string planeName;

	public string packName;

	public string price;

	public PackPlane(string productId, string planeName, string packName, string price)
	{
		this.productId = productId;
		this.planeName = planeName;
		this.packName = packName;
		this.price = price;
	}
}
