public class LineTimeCreator
{
	public void AddLineCreation(LineController line) { }
}
