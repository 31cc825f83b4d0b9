/// <summary>
/// Person types Missile checks before hurting another player (Missile.cs: "Teammates take no
/// damage").
/// </summary>
public static class PersonTypes
{
    /// <summary>
    /// No PersonType (realyPerson, virtualPerson, AI) marks a teammate: sides come from camps, and
    /// every kind can be friend or foe depending on the mode. So Team matches no player, and a
    /// missile hurts any other player that is its target.
    /// </summary>
    public const PersonType Team = (PersonType)(-1);
}
