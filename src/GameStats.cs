/// <summary>
/// Mutable counters for lines created and enemies missed, both starting at zero.
/// </summary>
public class GameStats
{
	public int linesCreated { get; set; }
	public int enemiesMissed { get; set; }
}
