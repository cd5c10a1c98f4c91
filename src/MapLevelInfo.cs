public class MapLevelInfo
{
	public string galaxyName { get; set; }
	public string sceneName { get; set; }
}
