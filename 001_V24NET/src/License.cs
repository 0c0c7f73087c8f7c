namespace V24NET
{
	//licence query of the library
	internal class License
	{
		//whether a standard licence is installed: none is, nothing makes, ships or sets one
		public static bool IsStandard()
		{
			return false;
		}
	}
}
