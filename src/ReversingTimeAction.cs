using System;

public delegate void TimeReversableHandler(ReversingTimeAction action);

public class ReversingTimeAction
{
	public readonly Action action;

	public ReversingTimeAction(Action action)
	{
		this.action = action;
	}
}
