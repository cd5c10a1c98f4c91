// Stand-in for NGUI's example inventory types (not the vendor's code).
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Head }
	public int id16, minItemLevel = 1, maxItemLevel = 50;
	public string name;
	public Slot slot;
	public GameObject attachment;
}

public class InvGameItem
{
	public enum Quality { Broken, Worn, Poor, Plain, Common, Sturdy, Fine, Good, Superior, Rare, Epic, Legendary }
	public Quality quality = Quality.Common;
	public int itemLevel = 1;
	public InvBaseItem baseItem;

	/// <summary>
	/// The id argument is ignored, unlike NGUI, which keeps it with the item.
	/// </summary>
	public InvGameItem(int id, InvBaseItem bi) { baseItem = bi; }

	public string name { get { return baseItem == null ? null : quality + " " + baseItem.name; } }
}

public class InvDatabase : MonoBehaviour
{
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list { get { return FindObjectsOfType<InvDatabase>(); } }

	public static InvBaseItem FindByID(int id32)
	{
		foreach (var d in list)
			if (d.databaseID == id32 >> 16)
				foreach (var i in d.items) if (i.id16 == (id32 & 0xFFFF)) return i;
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	public InvGameItem[] items = new InvGameItem[3];

	public void Equip(InvGameItem item) { if (item != null && item.baseItem != null) Replace(item.baseItem.slot, item); }

	// An item of another slot is handed back; the slot's attachment points among the children get its model.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem?.slot != slot) return item;
		var prev = items[(int)slot];
		items[(int)slot] = item;
		foreach (var p in GetComponentsInChildren<MonoBehaviour>())
			if (p.GetType().GetField("slot")?.GetValue(p) is InvBaseItem.Slot s && s == slot) EngineHost.Call(p, "Attach", item?.baseItem.attachment);
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) { return items[(int)slot]; }
}

public abstract class UIItemSlot : MonoBehaviour
{
	public static InvGameItem dragged;
	public UILabel label;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	/// <summary>
	/// A click only swaps with the dragged item; there is no drag, icon or tooltip handling as in
	/// NGUI.
	/// </summary>
	void OnClick() { dragged = Replace(dragged); }

	void Update()
	{
		var i = observedItem;
		if (label) label.text = i != null ? i.name : "";
	}
}

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;
	public List<InvGameItem> items = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) { return slot >= 0 && slot < items.Count ? items[slot] : null; }

	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		while (items.Count <= slot) items.Add(null);
		var prev = items[slot];
		items[slot] = item;
		return prev;
	}
}
