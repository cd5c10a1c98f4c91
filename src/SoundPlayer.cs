using UnityEngine;

// Plays a clip from Resources at the player's sound volume.
public class SoundPlayer
{
	private AudioSource source;

	public void PlaySound(string path, float volume)
	{
		if (!source)
		{
			GameObject go = new GameObject("SoundPlayer");
			Object.DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
		}
		source.PlayOneShot(Resources.Load<AudioClip>(path), volume * HG.Game.Instance.Player.soundVolume);
	}
}
