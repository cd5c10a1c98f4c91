public interface ITimeSpecific { }

public class TimeManager
{
	public void RememberAction(ReversingTimeAction action) { }
}
