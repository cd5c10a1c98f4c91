namespace Line
{
	public class ChainController
	{
		public ChainCreationInfo MyInfo { get; set; }
		public bool ConsumesEnergy { get; set; }
	}
}
