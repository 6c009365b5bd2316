/*
 * Wraps the native plugin's cloud key-value store. Start sets the static Instance and, only when
 * the device is online, initialises the store. Offline, the store field stays null, so every
 * public method logs an error and does nothing. Save files go up as lists of bytes followed by a
 * synchronise. SynctonizeAllSaves pulls a fixed set of save names back down and writes them into
 * SaveController's load folder, replacing any local copies.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VoxelBusters.NativePlugins;
using System;
using System.IO;

public class CloudServicesManager : UnityEngine.MonoBehaviour {

	public static CloudServicesManager Instance;
	private void Start () {
		Init ();
	}
	private void Init()
	{
		// Instance is assigned before the reachability check, so it exists even when cloud init is
		// skipped.
		Instance = this;
		if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
		{
			return;
		}
		cs = NPBinding.CloudServices;
		if (NPBinding.CloudServices == null)
		{
			throw new Exception ("NPBinding.CloudServices Not found (null)");
		}
		cs.Initialise ();
	}
	private CloudServices cs;
	
	/// <summary>
	/// These are static events, so they must be removed in OnDisable or a destroyed instance would
	/// stay subscribed.
	/// </summary>
	protected  void OnEnable ()
	{
		// Register for events
		CloudServices.KeyValueStoreDidSynchroniseEvent		+= OnKeyValueStoreDidSynchronise;
		CloudServices.KeyValueStoreDidChangeExternallyEvent	+= OnKeyValueStoreChanged;
	}
	
	protected  void OnDisable ()
	{
		// Un-Register from events
		CloudServices.KeyValueStoreDidSynchroniseEvent		-= OnKeyValueStoreDidSynchronise;
		CloudServices.KeyValueStoreDidChangeExternallyEvent	-= OnKeyValueStoreChanged;
	}
	
	private void OnKeyValueStoreDidSynchronise (bool _success)
	{
		UnityEngine.Debug.Log (_success ? "Successfully synchronised in-memory keys and values." : "Failed to synchronise in-memory keys and values.");
	}
	
	private void OnKeyValueStoreChanged (eCloudDataStoreValueChangeReason _reason, string[] _changedKeys)
	{
		UnityEngine.Debug.Log ("Cloud key-value store has been changed.");
		UnityEngine.Debug.Log (string.Format ("Reason: {0}.", _reason));
		
		// List modified keys and the values
		if (_changedKeys != null)
		{
			UnityEngine.Debug.Log (string.Format ("Total keys changed: {0}.", _changedKeys.Length));
			
			UnityEngine.Debug.Log (string.Format ("Pick a value from old and new and set the value to cloud for resolving conflict."));
		}
	}
	public void SetInteger(string key,int value)
	{
		if (cs == null)
		{
			UnityEngine.Debug.LogError("!cs.m_isInitialised");
			return;
		}
		// The store has no integer setter here, so the int is stored as a double.
		cs.SetDouble(key, value);
	}
	public void SaveCloudFile(string name, byte[] allBytes)
	{
		if (cs == null)
		{
			UnityEngine.Debug.LogError("!cs.m_isInitialised");
			return;
		}
		UnityEngine.Debug.Log (name + allBytes.Length);
		// Each byte becomes one list element; Synchronise then pushes the in-memory values to the
		// cloud.
		cs.SetList(name, allBytes.ToList());
		cs.Synchronise();
	}
	public void SynctonizeAllSaves()
	{
		if (cs == null)
		{
			UnityEngine.Debug.LogError("!cs.m_isInitialised");
			return;
		}

		// Four save slots (0 to 3) with three files each make twelve downloads.
		for (int i = 0; i < 4; i++) {
			GetCloudFile(SaveController.keysFileName + i.ToString());
			GetCloudFile(SaveController.locationFileName + i.ToString());
			GetCloudFile("ForestSurvivior_Inventory" + i.ToString());
		}
	}
	public void GetCloudFile(string name)
	{
		if (cs == null)
		{
			UnityEngine.Debug.LogError("!cs.m_isInitialised");
			return;
		}
		
		// A null result means the key was never stored in the cloud, so the local file is left
		// untouched.
		IList allDownloadedBytes = cs.GetList(name);
		if (allDownloadedBytes == null)
		{
			UnityEngine.Debug.LogError(name+"Cloud Not Found");
			return;
		}

		// The local file is deleted and recreated, so cloud data always overwrites it.
		if(File.Exists(SaveController.loadPath + name))
		{
			File.Delete(SaveController.loadPath + name);
			UnityEngine.Debug.LogWarning("File.Exists " + name);
		}
		FileStream saveFile =  File.Create(SaveController.loadPath + name);

		UnityEngine.Debug.Log(name + allDownloadedBytes.Count);
		foreach (var item in allDownloadedBytes)
		{
			// Elements come back as objects and are converted one at a time.
			saveFile.WriteByte(System.Convert.ToByte(item));
		}
		saveFile.Dispose();
		saveFile.Close();
	}
}
