using UnityEngine;

// Listens to the device keys: the back key (Escape) quits.
public class KeyboardListener
{
	static KeyboardListener instance;

	public static KeyboardListener Instance
	{
		get { return instance ?? (instance = new KeyboardListener()); }
	}

	public void Init()
	{
		Routiner.Instance.AddUpdated(() =>
		{
			if (Input.GetKeyDown(KeyCode.Escape))
				Application.Quit();
		});
	}
}
