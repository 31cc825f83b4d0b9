// Stand-in for EZ GUI's EZTransition: a panel's transition, known by its name ("Bring In Forward", "Dismiss Forward"...).
public class EZTransition
{
    public string name;

    public EZTransition(string name) { this.name = name; }
}
