/*
 * Plays one-shot effects and a looping background track through one AudioSource. On each player
 * update event it chooses a track from the camera's height against the water surface, and changes
 * tracks through a coroutine that fades out, swaps the clip and fades back in. The master volume
 * stored in MySingleton drives the fades and several effects.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundSystem : MonoBehaviour
{
    [SerializeField] AudioSource audioSource;

    public AudioClip buttonClickSound;
    public AudioClip eatSound;
    public AudioClip gameOverSound;
    public AudioClip goldSound;
    public bool isInCave;
    public AudioClip lionAttackSound;
    public AudioClip openInventorySound;
    public AudioClip placeSound;
    public Transform player;
    public AudioClip takeCoinSound;
    public AudioClip takeHpBottleSound;
    public AudioClip takeItemSound;
    public AudioClip underwater;
    public AudioClip beach;
    public AudioClip jungleDay;
    public AudioClip jungleNight;
    System.Collections.IEnumerator _musicSwap;

    public static SoundSystem instance;

    Transform _cam;

    /// <summary>
    /// Without a GameWater instance this object's own transform serves as the water level.
    /// </summary>
    Transform WaterTransform
    {
        get
        {
            if (GameWater.instance == null)
                return transform;

            return GameWater.instance.transform;
        }
    }

    /// <summary>
    /// Cached once found; stays null until the settings provide a first-person camera, and then
    /// PlayerUpdate does nothing.
    /// </summary>
    Transform Camera
    {
        get
        {
            if (_cam == null && SettingsController.Instance.FPCamera != null)
                _cam = SettingsController.Instance.FPCamera.transform;
            return _cam;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void PlayerUpdate()
    {
        // With water at y 0, a camera at -1 gets underwater, at 1.5 beach, and at 3 a jungle track
        // picked by day or night.
        if (Camera) PlayBackGround(Camera.position.y < WaterTransform.position.y ? underwater : 
                                            Camera.position.y < (WaterTransform.position.y + 2.1f) ? beach : 
                                            SunController.isNight() ? jungleNight : jungleDay);
    }

    public void SetVolume(float value)
    {
        MySingleton.Instance.masterVolume = value;
        audioSource.volume = value;
    }

    /// <summary>
    /// Lets the setSoundEnabled event map true to volume 1 and false to 0.
    /// </summary>
    public void SetVolume(bool state)
    {
        SetVolume(state ? 1 : 0);
    }

    public void PlayBackGround(AudioClip cl)
    {
        if (audioSource.clip == cl) return;
        // A request made during a running swap is dropped; PlayerUpdate asks again on a later
        // update.
        if (_musicSwap != null) return;

        _musicSwap = MusicSwap(cl);
        StartCoroutine(_musicSwap);
    }

    System.Collections.IEnumerator MusicSwap(AudioClip cl)
    {
        // Muted sound skips the swap; the track is picked up on a player update after unmuting.
        if (MySingleton.Instance.masterVolume == 0) { _musicSwap = null; yield break; }

        // Thirty steps of 0.03 s, each lowering volume by 0.03, fade out by up to 0.9 over about
        // 0.9 seconds.
        for (int i = 0; i < 30; i++)
        {
            yield return new WaitForSeconds(0.03f);
            audioSource.volume -= 0.03f;
        }

        audioSource.clip = cl;
        audioSource.Play();

        // Fade back in to the master volume, so sound muted during a swap stays silent.
        for (int i = 0; i < 30; i++)
        {
            yield return new WaitForSeconds(0.03f);
            // Thirty steps add 0.9 times the master volume in total; the next line then sets the
            // exact value.
            audioSource.volume += 0.03f * MySingleton.Instance.masterVolume;
        }
        audioSource.volume = MySingleton.Instance.masterVolume;

        // Clearing the handle lets PlayBackGround start the next swap.
        _musicSwap = null;
    }

    public void PlayOneshot(AudioClip clip, float volume)
    {
        audioSource.PlayOneShot(clip, volume);
    }

    public void playLionAttackSound()
    {
        audioSource.PlayOneShot(lionAttackSound, 1f);
    }

    public void playButtonSound()
    {
        audioSource.PlayOneShot(buttonClickSound);
    }

    public void playInventoryOpenSound()
    {
        audioSource.PlayOneShot(openInventorySound);
    }

    public void playTakeItemSound()
    {
        audioSource.PlayOneShot(takeItemSound);
    }

    public void playTakeCoinSound()
    {
        audioSource.PlayOneShot(takeCoinSound);
    }

    public void playGameOverSound()
    {
        audioSource.PlayOneShot(gameOverSound);
    }

    void OnEnable()
    {
        GameEvents.EventManager.Instance.onEat += PlayEatSound;
        GameEvents.EventManager.Instance.onFinishAddingGold += OnFinishAddingGold;
        GameEvents.EventManager.Instance.setSoundEnabled += SetVolume;

        PlayerStats.playerUpdate += PlayerUpdate;
    }

    void OnDisable()
    {
        GameEvents.EventManager.Instance.onEat -= PlayEatSound;
        GameEvents.EventManager.Instance.onFinishAddingGold -= OnFinishAddingGold;
        GameEvents.EventManager.Instance.setSoundEnabled -= SetVolume;

        PlayerStats.playerUpdate -= PlayerUpdate;
    }

    void OnFinishAddingGold(object sender, GameEvents.IntValue e)
    {
        // Gold and eat sounds are scaled by the master volume, while the other one-shots play at
        // full scale.
        audioSource.PlayOneShot(goldSound, MySingleton.Instance.masterVolume);
    }

    void PlayEatSound(int id)
    {
        audioSource.PlayOneShot(eatSound, MySingleton.Instance.masterVolume);
    }
}
