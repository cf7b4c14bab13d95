/// <summary>
/// A buff on a zombie; ZombieData only keeps a list of them.
/// </summary>
public class Buff
{
}
