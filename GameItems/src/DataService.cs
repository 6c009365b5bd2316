using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;
using GameItems;
using CraftSystem;

/// <summary>
/// One SQLite database file in the persistent data folder. A database the game ships (the items,
/// the craft recipes, the cook recipes) is built there from its text file in the streaming
/// assets when the file is missing; any other name is a save, created empty.
/// </summary>
public class DataService
{
	SQLiteConnection _connection;

	/// <summary>
	/// The key is accepted for the callers' sake; the databases are not encrypted.
	/// </summary>
	public DataService(string DatabaseName, string key)
	{
		var dbPath = Path.Combine(Application.persistentDataPath, DatabaseName);
		bool isNew = !File.Exists(dbPath);

		_connection = new SQLiteConnection(dbPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
		// The record's key attribute is not the one the library looks for, so the id column is
		// made the key by name; this mapping serves every later call on the connection.
		_connection.GetMapping<InventoryDB_Record>(CreateFlags.ImplicitPK);

		if (isNew)
			BuildFromStreamingAssets(DatabaseName);
		Debug.Log("Final PATH: " + dbPath);
	}

	#region Inventory

	/// <summary>
	/// Creates the inventory table if it is missing; an existing one keeps its rows.
	/// </summary>
	public void CreatDatabase()
	{
		_connection.CreateTable<InventoryDB_Record>(CreateFlags.ImplicitPK);
	}

	/// <summary>
	/// Adds to the stored count and tells the listeners an item was added.
	/// </summary>
	public void AddItem(int id, int count)
	{
		var record = GetRecord(id);
		record.count += count;
		_connection.InsertOrReplace(record);
		if (GameEvents.EventManager.Instance != null)
			GameEvents.EventManager.Instance.OnItemAdded(id);
	}

	/// <summary>
	/// The count does not go below 0; the row stays, keeping the item's durability.
	/// </summary>
	public void RemoveItem(int id, int count)
	{
		var record = GetRecord(id);
		record.count = Math.Max(0, record.count - count);
		_connection.InsertOrReplace(record);
	}

	/// <summary>
	/// The stored record of the item, or one with a count of 0 when there is none.
	/// </summary>
	public InventoryDB_Record GetRecord(int id)
	{
		return _connection.Find<InventoryDB_Record>(id) ?? new InventoryDB_Record() {
			id = id,
			name = DB_Core.IdToName(id),
			count = 0
		};
	}

	public void SetDurability(int id, int durability)
	{
		var record = GetRecord(id);
		record.durability = durability;
		_connection.InsertOrReplace(record);
	}

	#endregion

	#region Tables

	/// <summary>
	/// In a recipes database each table is one recipe, named after the item it makes.
	/// </summary>
	public List<string> GetAllTableNames()
	{
		return _connection.QueryScalars<string>("SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY rowid");
	}

	/// <summary>
	/// The rows of a table as records: the inventory, or the ingredients of a recipe. A missing
	/// table, such as the recipe of an item nobody makes, has no rows.
	/// </summary>
	public List<InventoryDB_Record> GetTableData(string table)
	{
		if (_connection.GetTableInfo(table).Count == 0)
			return new List<InventoryDB_Record>();
		return _connection.Query<InventoryDB_Record>("SELECT * FROM " + QuoteName(table));
	}

	public List<InventoryDB_Record> GetTableData(AllItems item)
	{
		return GetTableData(item.ToString());
	}

	public void Close()
	{
		_connection.Close();
	}

	static string QuoteName(string name)
	{
		return "\"" + name.Replace("\"", "\"\"") + "\"";
	}

	#endregion

	#region Items

	static Dictionary<AllItems, ItemData> _itemsData;

	/// <summary>
	/// The data of every item, read once from the items database.
	/// </summary>
	public static Dictionary<AllItems, ItemData> itemsData
	{
		get
		{
			if (_itemsData == null)
				_itemsData = LoadItemData();
			return _itemsData;
		}
	}

	public static ItemData GetItemData(int id)
	{
		return GetItemData((AllItems)id);
	}

	public static ItemData GetItemData(AllItems item)
	{
		ItemData data;
		itemsData.TryGetValue(item, out data);
		return data;
	}

	/// <summary>
	/// The database has one row per type of an item; the rows of an item become one ItemData
	/// holding all its types.
	/// </summary>
	static Dictionary<AllItems, ItemData> LoadItemData()
	{
		var items = new DataService(InventoryDB.itemsDBName, string.Empty);
		var result = new Dictionary<AllItems, ItemData>();
		foreach (var rows in items._connection.Table<ItemDataDB>().ToList().GroupBy(row => row.id))
		{
			var row = rows.First();
			result[(AllItems)row.id] = new ItemData() {
				id = row.id,
				_typeItem = (AllItems)row.id,
				nameRes = row._typeItem,
				count = 1,
				hand = (EquipHand)row.hand,
				itemType = rows.Select(r => (ItemTypes)r.itemType).ToArray(),
				damageType = (DamageType)row.damageType,
				attackType = (WeaponType)row.attackType,
				eatScores = row.eatScores,
				healthScores = row.healthScores,
				damageScores = row.damageScores,
				waterScores = row.waterScores,
				craftTime = row.craftTime,
				equip = (EquipReference)row.equip,
				stackCount = row.stackCount
			};
		}
		items.Close();
		return result;
	}

	#endregion

	#region Shipped data

	/// <summary>
	/// Fills a new database from StreamingAssets/name.csv, if the game ships one. Lines starting
	/// with '#' and empty lines are skipped.
	/// </summary>
	void BuildFromStreamingAssets(string name)
	{
		var source = Path.Combine(Application.streamingAssetsPath, name + ".csv");
		if (!File.Exists(source))
			return;

		var lines = File.ReadAllLines(source)
			.Select(line => line.Trim())
			.Where(line => line.Length > 0 && !line.StartsWith("#"))
			.Select(line => line.Split(',').Select(field => field.Trim()).ToArray())
			.ToList();

		_connection.RunInTransaction(() => {
			if (name == InventoryDB.itemsDBName)
				BuildItems(lines);
			else
				BuildRecipes(lines);
		});
	}

	/// <summary>
	/// Columns: item, types (joined by '|'), equip, hand, damageType, attackType, damage, eat,
	/// health, water, craftTime, stackCount. Enum values are given by name; an empty field keeps
	/// the default.
	/// </summary>
	void BuildItems(List<string[]> lines)
	{
		_connection.CreateTable<ItemDataDB>();
		foreach (var f in lines)
		{
			var item = new ItemData() {
				id = DB_Core.NameToId(f[0]),
				itemType = f[1].Length == 0 ? null : f[1].Split('|').Select(t => ParseEnum<ItemTypes>(t)).ToArray(),
				equip = ParseEnum<EquipReference>(f[2]),
				hand = ParseEnum<EquipHand>(f[3]),
				damageType = ParseEnum<DamageType>(f[4]),
				attackType = ParseEnum<WeaponType>(f[5]),
				damageScores = ParseInt(f[6]),
				eatScores = ParseInt(f[7]),
				healthScores = ParseInt(f[8]),
				waterScores = ParseInt(f[9]),
				craftTime = f[10].Length == 0 ? 0 : float.Parse(f[10], System.Globalization.CultureInfo.InvariantCulture),
				stackCount = ParseInt(f[11])
			};
			_connection.InsertAll(item.ToDB());
		}
	}

	/// <summary>
	/// Columns: result, ingredient, count. Each result gets a table of its ingredients; the Fire
	/// ingredient's count is the pot temperature it takes.
	/// </summary>
	void BuildRecipes(List<string[]> lines)
	{
		foreach (var f in lines)
		{
			var table = QuoteName(f[0]);
			_connection.Execute("CREATE TABLE IF NOT EXISTS " + table + " (id integer, name varchar, count integer, durability integer)");
			_connection.Execute("INSERT INTO " + table + " (id, name, count, durability) VALUES (?, ?, ?, 0)",
				DB_Core.NameToId(f[1]), f[1], ParseInt(f[2]));
		}
	}

	static T ParseEnum<T>(string value) where T : struct
	{
		return value.Length == 0 ? default(T) : (T)Enum.Parse(typeof(T), value);
	}

	static int ParseInt(string value)
	{
		return value.Length == 0 ? 0 : int.Parse(value);
	}

	#endregion
}
