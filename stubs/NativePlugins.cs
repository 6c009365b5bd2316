// Stand-in for the native-plugin package: a cloud key-value store kept in a local file, and the identifier types of achievements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public static class NPBinding
	{
		private static CloudServices cloudServices;

		public static CloudServices CloudServices
		{
			get
			{
				if (cloudServices == null)
					cloudServices = new CloudServices();
				return cloudServices;
			}
		}
	}

	public enum eCloudDataStoreValueChangeReason
	{
		Server,
		InitialSync,
		QuotaViolation,
		AccountChanged
	}

	/// <summary>
	/// Values live in memory; the device's cloud is a JSON file under Application.persistentDataPath.
	/// Initialise reads the file, Synchronise merges it with memory and writes it back. Numbers read
	/// from the file come back as double, lists as List&lt;object&gt;.
	/// </summary>
	public class CloudServices
	{
		private const string StoreFileName = "CloudKeyValueStore.json";

		public static event Action<bool> KeyValueStoreDidSynchroniseEvent;
		public static event Action<eCloudDataStoreValueChangeReason, string[]> KeyValueStoreDidChangeExternallyEvent;

		private readonly Dictionary<string, object> values = new Dictionary<string, object>();
		// Keys written in memory since the last synchronisation; their values win over the file's.
		private readonly HashSet<string> localChanges = new HashSet<string>();

		private static string StoreFilePath
		{
			get { return Path.Combine(Application.persistentDataPath, StoreFileName); }
		}

		public void Initialise()
		{
			MergeFromFile();
		}

		public void SetDouble(string key, double value)
		{
			values[key] = value;
			localChanges.Add(key);
		}

		/// <summary>
		/// The list is copied, so later changes to the caller's list are not stored.
		/// </summary>
		public void SetList(string key, IList value)
		{
			List<object> copy = null;
			if (value != null)
			{
				copy = new List<object>();
				foreach (var item in value)
					copy.Add(item);
			}
			values[key] = copy;
			localChanges.Add(key);
		}

		/// <summary>
		/// Null when the key is missing or does not hold a list.
		/// </summary>
		public IList GetList(string key)
		{
			object value;
			values.TryGetValue(key, out value);
			return value as IList;
		}

		/// <summary>
		/// Keys changed in the file by someone else are taken into memory and reported through
		/// KeyValueStoreDidChangeExternallyEvent, then the whole store is written back. Reports the
		/// outcome through KeyValueStoreDidSynchroniseEvent before returning.
		/// </summary>
		public void Synchronise()
		{
			bool success;
			string[] changedKeys = null;
			try
			{
				changedKeys = MergeFromFile();
				Directory.CreateDirectory(Path.GetDirectoryName(StoreFilePath));
				File.WriteAllText(StoreFilePath, JsonSerializer.Serialize(values));
				localChanges.Clear();
				success = true;
			}
			catch (Exception e)
			{
				Debug.LogError("CloudServices: synchronise failed: " + e.Message);
				success = false;
			}

			if (changedKeys != null && changedKeys.Length > 0 && KeyValueStoreDidChangeExternallyEvent != null)
				KeyValueStoreDidChangeExternallyEvent(eCloudDataStoreValueChangeReason.Server, changedKeys);
			if (KeyValueStoreDidSynchroniseEvent != null)
				KeyValueStoreDidSynchroniseEvent(success);
		}

		/// <summary>
		/// Takes every file value whose key was not written locally since the last synchronisation,
		/// and returns the keys whose value differed from memory.
		/// </summary>
		private string[] MergeFromFile()
		{
			var changed = new List<string>();
			if (!File.Exists(StoreFilePath))
				return changed.ToArray();

			using (var document = JsonDocument.Parse(File.ReadAllText(StoreFilePath)))
			{
				foreach (var property in document.RootElement.EnumerateObject())
				{
					if (localChanges.Contains(property.Name))
						continue;
					object current;
					if (values.TryGetValue(property.Name, out current)
						&& JsonSerializer.Serialize(current) == property.Value.GetRawText())
						continue;
					values[property.Name] = FromJson(property.Value);
					changed.Add(property.Name);
				}
			}
			return changed.ToArray();
		}

		private static object FromJson(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Number:
					return element.GetDouble();
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (var item in element.EnumerateArray())
						list.Add(FromJson(item));
					return list;
				default:
					return null;
			}
		}
	}

	public interface IIdentifierContainer
	{
		string GlobalID { get; }
		PlatformID[] PlatformIDs { get; }
	}

	/// <summary>
	/// One platform's identifier of an item; the project only passes these along.
	/// </summary>
	[Serializable]
	public class PlatformID
	{
	}

	[Serializable]
	public class IDContainer : IIdentifierContainer
	{
		public string GlobalID { get; set; }
		public PlatformID[] PlatformIDs { get; set; }
	}
}
