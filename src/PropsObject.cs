/*
 * Shop item asset: name, Price, availableGames count and one addProperty value.
 */
using UnityEngine;

public class PropsObject : ScriptableObject 
{
	public string propsName;
	public Price price;
	public int availableGames;
	public float addProperty;
}
