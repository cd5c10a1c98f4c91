// Listens to the device keys.
public class KeyboardListener
{
	static KeyboardListener instance;

	public static KeyboardListener Instance
	{
		get { return instance ?? (instance = new KeyboardListener()); }
	}

	public void Init() { }
}
