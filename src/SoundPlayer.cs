public class SoundPlayer
{
	public void PlaySound(string path, float volume) { }
}
