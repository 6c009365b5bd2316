/*
 * Lets the player position an inventory item in the world before committing it. Place or TurnOn
 * starts a coroutine that, each frame, moves a pooled preview object under the camera's aim,
 * snapping it onto a matching item when it can combine. AcceptPlaceItem checks height, overlap and
 * combine rules, records the object for saving, and then either ends or starts a new preview from
 * the same stack. TurnOff stops the coroutine, despawns any preview still held and returns its
 * count to the inventory.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using GameItems;

public class PlacingItemSystem : MonoBehaviour
{
    /// <summary>
    /// Reach, in world units, of the camera rays used for aiming and combining.
    /// </summary>
    const float MaxLegth = 15;
    public static PlacingItemSystem Instance;
    public bool isDebug;
	public UnityEngine.UI.Image itemIcon;
    public UnityEngine.UI.Text itemText;
    public bool isCombinable, combined = false;

    public GameObject placingItem;
    private PlaceItem _placeData;
    private Vector3 _itemSize, _itemPos;
    private IEnumerator _placing;
	//check difference
	MeshRenderer meshRend;
	Material goodColor, badColor;
	public Shader badShader;

    void Awake()
    {
        Instance = this;
    }

	/// <summary>
	/// TurnOff runs first so a preview already in hand goes back to the inventory before one unit
	/// of the new id is taken.
	/// </summary>
	public void Place(int ID)
	{
        TurnOff();
		InventoryDB.inventoryDB.RemoveItem(ID, 1);
        TurnOn(SmartPool.Instance.Spawn(ID, Vector3.zero, Quaternion.identity)); 
	}

	private bool CheckCombines()
	{
		// The first hit, in RaycastAll's order, whose PlaceItem (on the collider or a parent) has
		// a name in combineName wins; the preview copies its position and its rotation offset by
		// deltaRotation.
		foreach (var hit in Physics.RaycastAll(Camera.main.transform.position, Camera.main.transform.forward, MaxLegth)) {
			var pi = hit.collider.GetComponent<PlaceItem>();
			if (!pi) {
				pi = hit.collider.GetComponentInParent<PlaceItem>();
				if (!pi)
					continue;
			}
			if (!_placeData.combineName.Exists(x=>x.ToString()==DB_Core.IdToName(pi.id)))
				continue;
			
			placingItem.transform.position = pi.transform.position;
			placingItem.transform.rotation = pi.transform.rotation * Quaternion.Euler(pi.deltaRotation);
			return true;
		}
		return false;
	}

    private bool CheckCollisions(Vector3 objectSize)
    {
        // The ray starts just above the preview's top and spans its height. With center y 0.5 and
        // size y 1 it starts 1.01 up and ends 0.01 up; any hit with the same id, other than the
        // preview, counts as an overlap.
        return Physics.RaycastAll(placingItem.transform.position + 1.01f * Vector3.up * (_itemPos.y + objectSize.y / 2f), Vector3.down, objectSize.y)
            .Where(rhit => rhit.transform != placingItem.transform)
            .Select(rhit => rhit.transform.GetComponent<PlaceItem>())
            .Any(plItem => plItem && plItem.id == _placeData.id);
    }

    IEnumerator Placing(Vector3 objectSize)
    {
        Transform player = PlayerStats.instance.transform;

        yield return null;

        while (placingItem != null)
        { 
            bool placed = false;		
			
			if (!CheckCombines()) {
				foreach (var camHit in Physics.RaycastAll(Camera.main.transform.position, Camera.main.transform.forward, MaxLegth)) { 
					if (!camHit.collider.isTrigger) {
						float maxY = Mathf.NegativeInfinity;
						RaycastHit maxRH = new RaycastHit ();
	
						// Casting down from 3 units above the aimed point, the highest solid
						// non-player hit becomes the surface. normalize uses a thin ray; otherwise
						// the cast is a box the size of the item.
						if (!_placeData.normalize) { 
							foreach (var hit in Physics.BoxCastAll(camHit.point + 3f * Vector3.up, objectSize / 2, Vector3.down)) {
								if (!hit.collider.isTrigger && hit.collider != PlayerStats.instance.GetComponent<Collider> ()) {
				                    if (hit.point.y > maxY)
				                        maxRH = hit;
				                    maxY = hit.point.y > maxY ? hit.point.y : maxY;
								}		
							}
						} else {
							foreach (var hit in Physics.RaycastAll(camHit.point + 3f * Vector3.up, Vector3.down)) {
								if (!hit.collider.isTrigger && hit.collider != PlayerStats.instance.GetComponent<Collider> ()) {
									if (hit.point.y > maxY)
										maxRH = hit;
									maxY = hit.point.y > maxY ? hit.point.y : maxY;
								}		
							}
						}
	
						placingItem.transform.position = new Vector3 (camHit.point.x, maxY, camHit.point.z);
	
						if (_placeData.normalize) {
							// Aligning up to the surface normal and then turning by the player's
							// rotation keeps the item tilted with the slope while facing the way
							// the player does.
							placingItem.transform.up = maxRH.normal;
							placingItem.transform.rotation *= player.rotation;
						} else {
							placingItem.transform.rotation = player.rotation;
						}
	
						placed = true;
						break;
					}
				}
				
				if (!placed) {
					// With no solid hit within reach, the preview floats 10 units ahead of the
					// player.
					placingItem.transform.position = player.position + player.forward*10;
				}
			} 
			
			IsHightDifference();   
            yield return null;
        }

        Debug.Log("placingItem == null");
    }

	private bool IsHightDifference()
	{
		// Returns true and applies the bad tint when nothing but the preview lies within
		// maxHeightDif below the offset point, along the preview's down axis. For example, with
		// maxHeightDif 0.5 and ground 0.8 below, the tint turns bad.
		if (!_placeData.isCheckDif) {
			return false;
		}

		var min = placingItem.transform.position + _placeData.rayOffSet;
		meshRend.material = goodColor;

		if (Physics.RaycastAll (min, - placingItem.transform.up, _placeData.maxHeightDif).Any (minHit => minHit.transform != placingItem.transform)) {
			return false;
		}
		meshRend.material = badColor;

		return true;
	}

    public void TurnOn(GameObject item)
    {
        placingItem = item ;
        _placeData = item.GetComponent<PlaceItem>();
        combined = false;
		var bCol = item.GetComponent<BoxCollider> () != null ? item.GetComponent<BoxCollider> () : item.GetComponentInChildren<BoxCollider> ();
		_itemSize = bCol.size;
		_itemPos = bCol.center;
		// Rotating the collider size about X keeps the height used by the casts right for tipped
		// colliders: at 90 degrees, size (1,2,3) becomes (1,3,-2).
		_itemSize = RotateVector3_X (_itemSize, bCol.transform.rotation);
        InterfaceController.Instance.LockAttack(true);
        InterfaceController.Instance.SetActivePanel(1);

		if (_placeData.isCheckDif) {
			meshRend = placingItem.GetComponent<MeshRenderer>();
			goodColor = meshRend.material;
			// The previous placement's tint is freed before a new one is made.
			Destroy (badColor);
			badColor = new Material (goodColor);
			badColor.shader = badShader;
		}

        _placing = Placing (_itemSize);
		StartCoroutine(_placing);
    }

    public void TurnOff()
    {
        // Without a running coroutine nothing is being placed, so the call does nothing.
        if (_placing == null) return;
        
        InterfaceController.Instance.LockAttack(false);
        StopCoroutine(_placing);
        _placing = null;
        if (placingItem != null)
        {
            SmartPool.Instance.Despawn (placingItem);
            InventoryDB.inventoryDB.AddItem(_placeData.id, _placeData.count);
        }
        
		placingItem = null;
	}

    public void AcceptPlaceItem()
    {
		// Each failed rule returns and leaves the preview in hand, so the player can move it and
		// try again.
		if (_placeData.isCheckDif && IsHightDifference()) {
			Debug.LogWarning ("IsHightDifference Too Much");
			return;
		}

        if (_placeData.isCheckCollisions && CheckCollisions(_itemSize))
        {
            Debug.LogWarning("CheckCollisions ");
            return;
        }
		if(_placeData.requierCombine && !CheckCombines()){
			ErrorDialog.instance.SetError(ErrorDialog.ErrorType.CantPlace, ErrorDialog.ActionType.onlyCansel);
			return;
		}
		
        SaveController.instance.objects.Add(placingItem);
        
        _placeData.Place();
        
		SoundSystem.instance.PlayOneshot(SoundSystem.instance.placeSound, 1f);
		var count = InventoryDB.inventoryDB.GetRecord(_placeData.id).count;
		// Placing continues with a fresh copy while more items of that id remain. Otherwise
		// placingItem is cleared first, so TurnOff neither despawns nor returns the placed item.
		if (count < 1) {
			placingItem = null;
			TurnOff ();
		} else {
			InventoryDB.inventoryDB.RemoveItem (_placeData.id, 1);
			// The running coroutine is stopped here because TurnOn starts a new one without
			// stopping the old, which would leave two of them moving the preview.
			StopCoroutine (_placing);
			TurnOn (placingItem = SmartPool.Instance.Spawn (Resources.Load ("Items/" + DB_Core.IdToName(_placeData.id)) as GameObject));
			_placeData = placingItem.GetComponent<PlaceItem> ();
		}
	}

	public void CancelPlaceItem()
	{
		TurnOff();
	}
    
    static Vector3 RotateVector3_X(Vector3 vector, Quaternion rotation)
    {
        var rot = rotation.eulerAngles;
        var xRot = rot.x / 180f * Mathf.PI;
        var result = Vector3.one;
        result.x = vector.x;
        result.y = vector.y * Mathf.Cos(xRot) + vector.z * Mathf.Sin(xRot);
        result.z = -vector.y * Mathf.Sin(xRot) + vector.z * Mathf.Cos(xRot);
        return result;
    }
}
