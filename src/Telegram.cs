/// <summary>
/// A message between AI entities (AIEntity.HandleMessage). Nothing sends one yet.
/// </summary>
public class Telegram
{
}
