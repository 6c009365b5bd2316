/*
 * Test panel of scene toggles for checking frame rate: UI buttons call the Swap methods to show or
 * hide the sky with its sun controller, water, canvases, terrain renderers and the location
 * object, and a slider sets the sky's time of day.
 */
using GameItems;
using UnityEngine;
using UnityEngine.UI;

public class FPSTEST : MonoBehaviour
{

    [SerializeField]
    private GameObject skyDome;
    [SerializeField]
    private MonoBehaviour sunControlelr;
    [SerializeField]
    private GameObject water;

    [SerializeField]
    private GameObject[] canvases;

    [SerializeField]
    private Renderer[] terrains;

    [SerializeField]
    private GameObject location;

    [SerializeField]
    private GameObject Admincanvas;
    
    private GameObject locatio2n;

    /// <summary>
    /// Each state starts true, so the first press of a toggle hides or disables its target.
    /// </summary>
    private bool skyState = true;
    private bool waterState = true;
    private bool canvaseState = true;
    private bool terRendererState = true;
    private bool locationState = true;

	void Awake()
	{
        // The admin canvas is shown only when MySingleton.isTest is set.
        Admincanvas.SetActive(MySingleton.isTest);
    }


	public void SetTimeOfDay(Slider slider)
    {
        TOD_Sky.Instance.Cycle.Hour = slider.value;
    }

    public void SwapActive(GameObject go)
    {
        // Flips any object passed from the UI, independent of the tracked states.
        go.SetActive(! go.activeSelf);
    }

    public void SwapSkyEnable()
    {
        skyState = !skyState;

        skyDome.SetActive(skyState);
        sunControlelr.enabled = skyState;
    }

    public void SwapWaterEnable()
    {
        waterState = !waterState;

        water.SetActive(waterState);
    }

    public void SwapCanvases()
    {
        canvaseState = !canvaseState;

        foreach (GameObject go in canvases)
        {
            go.SetActive(canvaseState);
        }
        
    }

    public void SwapTerrains()
    {
        terRendererState = !terRendererState;

        foreach (Renderer render in terrains)
        {
            render.enabled = terRendererState;
        }
    }

    public void SwapLocation()
    {
        locationState = !locationState;
        if (location == null)
        {
            // Without an assigned location, the object named Location is looked up once and kept.
            location = GameObject.Find("Location");
        }
        
        location.SetActive(locationState);

    }
}
