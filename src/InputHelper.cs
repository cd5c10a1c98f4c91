namespace InputHelp
{
	// Reads UnityEngine.Input.
	public class InputHelper : InputHelperBase { }
}
