/*
 * Exercises small scene helper components by loading a scene through SceneTest, adding or finding
 * a helper, setting its private fields with Set, and advancing simulated time with StandIn.Frame
 * or StandIn.Run before checking the scene. Get reads a private bool field by reflection, so
 * one-shot flags can be checked after they have fired. Most tests load a scene first, because the
 * Scenes references and singletons such as InterfaceController.Instance are only filled after
 * loading. The achievement test needs no scene.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

public class HelperTests : SceneTest
{
	/// <summary>
	/// Reads a non-public instance field by name. A wrong name makes GetField return null and the
	/// call throw, and a field that is not a bool makes the cast throw.
	/// </summary>
	static bool Get (object o, string field)
	{
		return (bool)o.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue (o);
	}

	[Fact]
	public void AtlasSwapsSpritesByNameAndSkipsImagesWithoutOne ()
	{
		Load ("GameScene");
		InterfaceController ic = InterfaceController.Instance;
		// Only eatImage gets a sprite, which gives the helper a name to look up. waterImage has
		// none, so the helper has to skip it and leave it null.
		ic.eatImage.sprite = Resources.Load<Sprite> ("ItemsSheet");
		ic.gameObject.AddComponent<ChangeToAtals> ().Set ("GetImages", true).Set ("SetNew", true);
		// One frame is enough for the helper to run both flagged steps.
		StandIn.Frame (0.02f);
		// The replacement must be the very sprite object from the resource set, not a copy.
		Assert.Same (Resources.LoadAll<Sprite> ("12312312312") [0], ic.eatImage.sprite);
		Assert.Null (ic.waterImage.sprite);
	}

	[Fact]
	public void ShadowFlagsSwitchEveryChildRendererOnceAndReset ()
	{
		Load ("GameScene");
		GameObject location = Scenes.terrain.transform.parent.gameObject;
		GameObject hidden = new GameObject ("Hidden");
		hidden.transform.SetParent (location.transform);
		// An inactive child with its own renderer checks that the helper also reaches inactive
		// children. GetComponentsInChildren(true) puts it into all.
		hidden.SetActive (false);
		hidden.AddComponent<MeshRenderer> ();
		DisableShadows ds = location.AddComponent<DisableShadows> ();
		Renderer[] all = location.GetComponentsInChildren<Renderer> (true);
		ds.disableShadows = true;
		StandIn.Frame (0.02f);
		Assert.All (all, r => Assert.Equal ((ShadowCastingMode.Off, false, ReflectionProbeUsage.Off), (r.shadowCastingMode, r.receiveShadows, r.reflectionProbeUsage)));
		// A manual change made after the pass must survive the next frame, which shows the flag
		// was cleared after one pass.
		all [0].receiveShadows = true;
		StandIn.Frame (0.02f);
		Assert.True (all [0].receiveShadows && !ds.disableShadows);
		// With both flags set, every renderer ends up with shadows on, receiving shadows and
		// simple probes, and enableShadows resets to false.
		ds.disableShadows = ds.enableShadows = true;
		StandIn.Frame (0.02f);
		Assert.All (all, r => Assert.Equal ((ShadowCastingMode.On, true, ReflectionProbeUsage.Simple), (r.shadowCastingMode, r.receiveShadows, r.reflectionProbeUsage)));
		Assert.False (ds.enableShadows);
	}

	[Fact]
	public void OneShotHelpersActOncePerFlag ()
	{
		Load ("GameScene");
		var get = Scenes.apple.AddComponent<GetInteractable> ().Set ("getInteractable", true);
		var make = Scenes.apple.AddComponent<GoCreat> ().Set ("creat", true);
		var unload = Scenes.apple.AddComponent<Optimize> ().Set ("O", true);
		// 0.1 s covers several frames, yet each flag acts once: one log line for the apple, one
		// new empty object, and all three flags false.
		StandIn.Run (0.1f);
		Assert.Single (log, l => l == "Apple (DB_Item)");
		Assert.Single (UnityEngine.Object.FindObjectsOfType<Transform> (), t => t.name == "New Game Object");
		Assert.False (Get (get, "getInteractable") || Get (make, "creat") || Get (unload, "O"));
	}

	[Fact]
	public void RotationHelpersRotateByModeAndOnEnable ()
	{
		Load ("GameScene");
		GameObject go = new GameObject ("Helper");
		go.transform.position = new Vector3 (0f, 1f, 0f);
		// The helper targets the tree with a 90 degree yaw offset. After one frame in the default
		// mode it faces back. Unity's vector == compares approximately.
		var q = go.AddComponent<QuaternionTest> ().Set ("target", Scenes.tree.transform).Set ("offset", new Vector3 (0f, 90f, 0f));
		StandIn.Frame (0.02f);
		Assert.True (go.transform.forward == Vector3.back);
		foreach (int mode in new[] { 1, 2 }) {
			// The rotation is reset before each mode, so the result comes from that mode and not
			// from the previous frame.
			go.transform.rotation = Quaternion.identity;
			q.Set ("mode", mode);
			StandIn.Frame (0.02f);
			Assert.True (go.transform.forward == Vector3.right, "mode " + mode);
		}
		// A fixed seed makes the random angle repeatable. Toggling enabled runs OnEnable, which
		// rotates at once without a frame.
		UnityEngine.Random.InitState (3);
		var spin = go.AddComponent<RandomizeRotation> ().Set ("maxAngles", new Vector3 (0f, 90f, 0f)).Set ("multiAngle", new Vector3 (0f, 90f, 0f));
		spin.enabled = false;
		spin.enabled = true;
		float y = go.transform.eulerAngles.y;
		Assert.InRange (y, 90f, 180f);
		spin.enabled = false;
		spin.enabled = true;
		// A second OnEnable draws a new value, so the yaw changes.
		Assert.NotEqual (y, go.transform.eulerAngles.y);
		Assert.Empty (errors);
	}

	[Fact]
	public void DelayActivateEnablesItsBehaviourAfterItsDelay ()
	{
		// Loading with 1.9 s already elapsed stops short of the delay, and another 0.2 s passes
		// it.
		Load ("GameScene", 1.9f);
		ImagePulse pulse = InterfaceController.Instance.upgradeButton.GetComponent<ImagePulse> ();
		Assert.False (pulse.enabled);
		StandIn.Run (0.2f);
		Assert.True (pulse.enabled);
	}

	[Fact]
	public void PlayerSpawnPutsThePlayerPrefabAtItsPoint ()
	{
		Load ("MainMenu");
		// The spawned player is found by the "(Clone)" suffix that Instantiate adds.
		Transform point = GameObject.Find ("PlayerSpawn").transform, men = GameObject.Find ("Player(Clone)").transform;
		Assert.True (men.position == point.position && men.rotation == point.rotation);
	}

	[Fact]
	public void EmptyComponentsLoadInTheGameScene ()
	{
		Load ("GameScene", 1f);
		// Each listed type must have at least one instance in the loaded scene, and loading must
		// log no errors.
		foreach (System.Type t in new[] { typeof (Inv), typeof (Invo), typeof (NewGameItem), typeof (Network_Test), typeof (PLACE), typeof (ClearChilds),
			typeof (LocationRenderers), typeof (Kursach.LocationRender), typeof (Kursach.EnviromentGeneration), typeof (Cursach.CaveSystem),
			typeof (GrassGenerator), typeof (GameCamera) })
			Assert.NotNull (UnityEngine.Object.FindObjectOfType (t));
		Assert.Empty (errors);
	}

	[Fact]
	public void OutlineAddsEightCopiesBehindTheOriginals ()
	{
		Load ("GameScene");
		NicerOutline outline = UnityEngine.Object.FindObjectOfType<NicerOutline> ();
		Text text = outline.GetComponent<Text> ();
		text.resizeTextForBestFit = true;
		text.fontSize = 20;
		text.resizeTextMaxSize = 41;
		// Vertex a is opaque and b is fully transparent, so the alpha of the copies can be checked
		// at both extremes.
		var a = new UIVertex { position = new Vector3 (1f, 2f, 0f), color = new Color32 (9, 9, 9, 255) };
		var b = new UIVertex { position = Vector3.zero, color = new Color32 (9, 9, 9, 0) };
		var vh = new VertexHelper (new[] { a, b, a }.ToList ());
		outline.ModifyMesh (vh);
		var verts = new System.Collections.Generic.List<UIVertex> ();
		vh.GetUIVertexStream (verts);
		// Three input vertices times eight copies plus the originals gives 3 × 9 = 27. The
		// originals come last, so they are drawn over the copies.
		Assert.Equal (27, verts.Count);
		Assert.Equal (new[] { a, b, a }, verts.Skip (24));
		// With these font settings, the first copy of a sits at an offset of (+0.5, -0.5), and its
		// alpha is 128 for a and 0 for b.
		Assert.True (verts [0].position == new Vector3 (1.5f, 1.5f, 0f));
		Assert.Equal (new byte[] { 128, 0 }, new[] { verts [0].color.a, verts [1].color.a });
		// An effect distance beyond the limit is clamped to ±600 on each axis.
		outline.effectDistance = new Vector2 (700f, -700f);
		Assert.True (outline.effectDistance == new Vector2 (600f, -600f));
	}

	[Fact]
	public void AchievementMetadataCopiesTheContainerWithOneStep ()
	{
		var ids = new[] { new PlatformID () };
		// Create keeps the ID and the same PlatformIDs array, and sets the step count to 1.
		AchievementMetadata m = AchievementMetadata.Create (new IDContainer { GlobalID = "first_fish", PlatformIDs = ids });
		Assert.Equal (("first_fish", 1), (m.GlobalID, m.NoOfSteps));
		Assert.Same (ids, m.PlatformIDs);
	}
}
