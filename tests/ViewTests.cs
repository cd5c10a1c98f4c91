/*
 * Exercises the inventory view components and several UI helpers on their own, building each scene
 * object by hand and advancing with EngineHost.Step or Run. Items come from an InvDatabase added
 * to the scene. Equipment and storage slots share drag state through the static
 * UIItemSlot.dragged. Prefabs are registered with EngineHost so that attachments can be cloned
 * from them. The remaining tests check a camera viewport rect, a clickable URL label and timed
 * bloom and post effects.
 */
using UnityEngine;

public class ViewTests
{
	[Fact]
	public void EquipItemsPutsKnownIdsInTheHerosHandThenRemovesItself()
	{
		TestHost.Fresh();
		var model = EngineHost.RegisterPrefab("SwordModel", () => new GameObject("SwordModel"));
		var sword = new InvBaseItem { id16 = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5, attachment = model };
		GameObject hero = null;
		InvAttachmentPoint hand = null;
		EngineHost.Build(() =>
		{
			new GameObject("Db").AddComponent<InvDatabase>().items.Add(sword);
			hero = new GameObject("Hero");
			// ID 1 is in the database and 99 is not; the unknown ID is only logged.
			hero.AddComponent<EquipItems>().itemIDs = new[] { 1, 99 };
			hand = new GameObject("Hand").AddComponent<InvAttachmentPoint>();
			hand.slot = InvBaseItem.Slot.Weapon;
			hand.transform.parent = hero.transform;
		});
		EngineHost.Step();
		var item = hero.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Weapon);
		Assert.Same(sword, item.baseItem);
		// The name puts a capitalized word before the base name, and the level falls between
		// minItemLevel 3 and maxItemLevel 5.
		Assert.Matches("^[A-Z][a-z]+ Sword$", item.name);
		Assert.NotNull(hand.transform.Find("SwordModel(Clone)"));
		Assert.InRange(item.itemLevel, 3, 5);
		Assert.Contains("Can't resolve the item ID of 99", EngineHost.Log);
		// Once it has run, EquipItems has removed itself from the hero.
		Assert.True(hero.GetComponent<EquipItems>() == null);
	}

	[Fact]
	public void RandomItemShowsInItsSlotAndSlotsSwapIt()
	{
		TestHost.Fresh();
		// dragged is static, so it is cleared before the test.
		UIItemSlot.dragged = null;
		var helm = new InvBaseItem { name = "Helm", slot = InvBaseItem.Slot.Head };
		var db = new GameObject("Db").AddComponent<InvDatabase>();
		db.items.Add(helm);
		var eq = new GameObject("Hero").AddComponent<InvEquipment>();
		var button = new GameObject("Random").AddComponent<EquipRandomItem>();
		button.equipment = eq;
		var head = new GameObject("Head").AddComponent<UIEquipmentSlot>();
		head.equipment = eq;
		head.slot = InvBaseItem.Slot.Head;
		head.label = head.gameObject.AddComponent<UILabel>();
		var weapon = new GameObject("Weapon").AddComponent<UIEquipmentSlot>();
		weapon.equipment = eq;
		weapon.slot = InvBaseItem.Slot.Weapon;
		weapon.label = weapon.gameObject.AddComponent<UILabel>();
		var bag = new GameObject("Bag").AddComponent<UIStorageSlot>();
		bag.storage = bag.gameObject.AddComponent<UIItemStorage>();
		bag.label = bag.gameObject.AddComponent<UILabel>();

		// Helm is the only item in the database, so a random equip must place it in the head slot.
		button.SendMessage("OnClick");
		EngineHost.Step();
		Assert.EndsWith(" Helm", head.label.text);
		Assert.Equal("", bag.label.text);
		// Clicking head picks up the helm, the weapon click leaves both slots empty, and the bag
		// click stores it, leaving nothing dragged.
		head.SendMessage("OnClick");
		weapon.SendMessage("OnClick");
		bag.SendMessage("OnClick");
		EngineHost.Step();
		Assert.Equal(("", ""), (head.label.text, weapon.label.text));
		Assert.EndsWith(" Helm", bag.label.text);
		Assert.Null(UIItemSlot.dragged);
	}

	[Fact]
	public void AttachmentPointMakesOneChildPerPrefab()
	{
		TestHost.Fresh();
		var a = EngineHost.RegisterPrefab("A", () => new GameObject("A"));
		var b = EngineHost.RegisterPrefab("B", () => new GameObject("B"));
		var point = new GameObject("Hand").AddComponent<InvAttachmentPoint>();
		point.transform.position = new Vector3(1, 2, 0);
		// Attaching the same prefab twice returns the existing child, which takes the point's
		// position (1, 2, 0).
		var child = point.Attach(a);
		Assert.Same(child, point.Attach(a));
		Assert.Equal((point.transform, new Vector3(1, 2, 0)), (child.transform.parent, child.transform.position));
		// A different prefab replaces the child; the old one is gone after one step, leaving one
		// child named B(Clone).
		var other = point.Attach(b);
		EngineHost.Step();
		Assert.True(child == null);
		Assert.Equal(1, point.transform.childCount);
		Assert.Equal("B(Clone)", other.name);
	}

	[Fact]
	public void ViewportCoversItsCornersAndGoesOffWithTheTopOne()
	{
		TestHost.Fresh();
		var main = new GameObject("Main") { tag = "MainCamera" };
		main.AddComponent<Camera>();
		var tl = new GameObject("TL");
		tl.transform.position = new Vector3(0, 2.5f, 0);
		var br = new GameObject("BR");
		br.transform.position = new Vector3(5 * 16 / 9f / 2, -2.5f, 0);
		var cam = new GameObject("View").AddComponent<Camera>();
		var view = cam.gameObject.AddComponent<UIViewport>();
		view.topLeft = tl.transform;
		view.bottomRight = br.transform;
		view.fullSize = 4;
		EngineHost.Step();
		// These values fit a main view spanning about ±8.889 by ±5: tl at x 0 maps to 0.5, br at y
		// −2.5 maps to 0.25, the 4.444 by 5 box gives 0.25 by 0.5, and orthographicSize is
		// fullSize 4 × 0.5 = 2.
		Rect r = cam.rect;
		Assert.Equal((0.5f, 0.25f), (r.x, r.y));
		Assert.Equal(0.25f, r.width, 3);
		Assert.Equal(0.5f, r.height, 3);
		Assert.Equal(2, cam.orthographicSize, 3);
		// Deactivating the top-left corner turns the viewport camera off.
		tl.SetActive(false);
		EngineHost.Step();
		Assert.False(cam.enabled);
	}

	[Fact]
	public void TappedLinkOpensItsUrlAndEffectsFollowTheirSettings()
	{
		TestHost.Fresh();
		var link = new GameObject("Link");
		link.AddComponent<UILabel>().text = "[url=https://example.org]site[/url]";
		link.AddComponent<NGUIClickableURL>();
		// Only the click at world x 10 opens the address from the label's url markup; the click at
		// x 80 opens nothing.
		UICamera.lastWorldPosition = new Vector3(80, 0, 0);
		link.SendMessage("OnClick");
		UICamera.lastWorldPosition = new Vector3(10, 0, 0);
		link.SendMessage("OnClick");
		Assert.Equal(new[] { "https://example.org" }, EngineHost.OpenedUrls);

		var fx = new GameObject("Camera").AddComponent<BasicPostEffect>();
		fx.gameObject.AddComponent<Camera>();
		fx.mat = new Material();
		var bloom = link.AddComponent<UnityStandardAssets.ImageEffects.BloomOptimized>();
		var mod = link.AddComponent<Rendering.BloomModifier>();
		EngineHost.Set(mod, "curve", AnimationCurve.Linear(0, 0, 1, 1));
		EngineHost.Set(mod, "period", 2f);
		EngineHost.Set(mod, "multiplier", 3f);
		// The expected 3 × 0.48 / 2 = 0.72 is the multiplier 3 times the linear curve taken at
		// 0.48 s into the 2 s period.
		EngineHost.Run(2.5f);
		Assert.Equal(3 * 0.48f / 2, bloom.intensity, 3);
		// After running, the post effect has given its material a RenderTexture as its main
		// texture.
		Assert.IsType<RenderTexture>(fx.mat.mainTexture);
	}
}
