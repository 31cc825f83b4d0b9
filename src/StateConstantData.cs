/// <summary>
/// Empty class with only a parameterless constructor; it holds no data.
/// </summary>
public class StateConstantData
{
	public StateConstantData()
	{
	}
}
