using UnityEngine;

/// <summary>
/// Inventory's equipment slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	protected override InvGameItem observedItem
	{
		get { return equipment != null ? equipment.GetItem(slot) : null; }
	}

	/// <summary>
	/// With no equipment the item is handed back unchanged, so nothing is swapped.
	/// </summary>
	protected override InvGameItem Replace (InvGameItem item)
	{
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
