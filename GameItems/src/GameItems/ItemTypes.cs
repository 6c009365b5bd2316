namespace GameItems
{
	/// <summary>
	/// What an item can be used as; an item may have several. The inventory filter reads 0 as
	/// every type.
	/// </summary>
	public enum ItemTypes
	{
		all = 0,
		Weapon,
		Armour,
		Consumable,
		Constructions,
		ThrowAble
	}

	/// <summary>
	/// Where an equipped item sits, one item per position. Every weapon shares the Weapon
	/// position, so equipping one puts the other back. Items that are not worn sit at None,
	/// which no slot holds.
	/// </summary>
	public enum EquipReference
	{
		None,
		Head,
		Body,
		Hands,
		Legs,
		Feet,
		Weapon
	}

	/// <summary>
	/// The hand a weapon is held in.
	/// </summary>
	public enum EquipHand
	{
		Left,
		Right
	}
}
