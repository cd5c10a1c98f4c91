/// <summary>
/// Creation state that pins both ends to their worlds each update, taking over the tracking of the
/// line's current creating state.
/// </summary>
class PassiveCreatingLineState : CreatingLineState , LineState
{
	public PassiveCreatingLineState(LineController myLine) : base((CreatingLineState)myLine.State)
    {
		
	}

	public void Update()
	{
		myLine.DotStart = myLine.FirstWorld.getPosition ();
		myLine.DotEnd = myLine.SecondWorld.getPosition ();
	}
	
}
