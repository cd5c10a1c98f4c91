// Stand-in for the game's cloud save service: keeps the last copy (not the vendor's code).
public static class CloudSaveManager
{
	public static string LastSave { get; private set; }

	public static void Save(string json) { LastSave = json; }
}
