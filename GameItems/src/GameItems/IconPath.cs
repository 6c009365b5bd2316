namespace GameItems
{
	/// <summary>
	/// Resource paths of the icons shown over interactable objects.
	/// </summary>
	public static class IconPath
	{
		public const string PickUpIcon = "Icons/PickUpIcon";
		public const string BoatIcon = "Icons/BoatIcon";
	}
}
