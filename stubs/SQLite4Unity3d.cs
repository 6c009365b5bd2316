// Stand-in for the SQLite wrapper package's namespace: the primary-key attribute the game's records are marked with.
namespace SQLite4Unity3d
{
	/// <summary>
	/// Marks the key column. The library only treats its own attribute as a key, so the tables are
	/// created with the id column made the key by name.
	/// </summary>
	[System.AttributeUsage (System.AttributeTargets.Property)]
	public class PrimaryKeyAttribute : SQLite.PrimaryKeyAttribute
	{
	}
}
