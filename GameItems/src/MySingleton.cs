/*
 * Keeps one persistent game-wide object that holds settings and flags, and runs setup at launch.
 * Instance returns the cached object, else any found in the scene, else a new one on a fresh
 * GameObject. Awake starts an analytics session, decides on the rate-us prompt from PlayerPrefs,
 * lowers location quality on low memory and may load a launch scene. The same analytics component
 * then logs each loaded scene and closes the session at quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class MySingleton : MonoBehaviour 
{
	public static bool isPremium = false;
	public static bool isAmazon = false;
    public static bool isTest = false;
    public static bool isCreative = false;

	public bool isGameOver = false;
    private Transform playerTransform;
	private GameObject playerGameObject;	
    public static Image fillIndicator;
	public string levelToload;
	public bool isNight;
	public bool isPlayerInside;
    public float senstitivity;

    private bool Shown = false;


    public static bool SkipCraft = false;
    public static bool isLoadOnStart;

    [SerializeField]
    public static int saveID;

    [SerializeField]
    public static bool isNewGame;

	private static MySingleton instance;
    public float masterVolume = 1.0f;

    public GoogleAnalyticsV4 googleAnalytics;


    public static MySingleton Instance
    {
        get
        {
            if (instance == null)
            { 
                instance = FindObjectOfType<MySingleton>();
            }
            if (instance == null)
            {
                GameObject container = new GameObject("Singleton");
                instance = container.AddComponent<MySingleton>();
                Debug.Log("[Creating Singleton].");
            }

            return instance;
        }
    }

    void Awake()
    { 
		// The first instance, whether it wakes first or was found by Instance, outlives scene loads.
		if (Instance == this)
		{
			//If I am the first instance, make me the Singleton
			DontDestroyOnLoad(this);
			instance = this;
		}

        googleAnalytics = gameObject.AddComponent<GoogleAnalyticsV4>();
        googleAnalytics.StartSession();

        // This check runs before FirstLaunch is written, so the prompt never appears on the first
        // launch, only on later ones until the ShowRateUs key exists.
        if (PlayerPrefs.HasKey("FirstLaunch") && !PlayerPrefs.HasKey("ShowRateUs"))
        {
            MoreGames.ShowRateUs(true);
        }
        if (!PlayerPrefs.HasKey("FirstLaunch"))
        {
            Debug.LogWarning("FirstLaunch");
            PlayerPrefs.SetInt("FirstLaunch", 1);

            googleAnalytics.LogEvent("Default Category", "FirstLaunch", "FirstLaunch", 1);
        }

        AdsOnGameStart();

        // systemMemorySize is in megabytes, so devices under about 1 GB get forced low settings.
        if (SystemInfo.systemMemorySize < 1000)
        {
            LocationLoader.forceLow = true;
            googleAnalytics.LogEvent("SettinsCore", "forceLow = true", "SystemInfo.systemMemorySize < 1000", 1);
        }

        // Only non-premium builds on a local-area network connection load this scene, added on top
        // of the current one.
        if(!isPremium) { if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) { Application.LoadLevelAdditiveAsync("LanchScreen"); } }
    }

    void OnApplicationQuit()
    {
        if (googleAnalytics)
        {
            googleAnalytics.StopSession();
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName == "MainMenu")
        {
            // Quality index 1 is reapplied every time the main menu loads.
            QualitySettings.SetQualityLevel(1);
        }
        googleAnalytics.LogScreen(Application.loadedLevelName);
    }

    public void AdsOnGameStart()
    {
    }
}
