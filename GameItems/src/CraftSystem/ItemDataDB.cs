namespace CraftSystem
{
	/// <summary>
	/// One row of the items data: an item with one of its types. An item with several types has
	/// one row per type (see ItemData.ToDB). Enum values are stored as ints.
	/// </summary>
	public class ItemDataDB
	{
		public int id { get; set; }
		public string _typeItem { get; set; }
		public int hand { get; set; }
		public int itemType { get; set; }
		public int damageType { get; set; }
		public int attackType { get; set; }
		public int eatScores { get; set; }
		public int healthScores { get; set; }
		public int damageScores { get; set; }
		public int waterScores { get; set; }
		public float craftTime { get; set; }
		public int equip { get; set; }
		public int stackCount { get; set; }
	}
}
