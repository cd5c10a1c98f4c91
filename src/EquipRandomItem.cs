using UnityEngine;

/// <summary>
/// Example script showing how to add a random item to the inventory.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Search the default database for items, assuming it has at least one database linked to it
		var list = InvDatabase.list[0].items;
		// With an empty database nothing is created.
		if (list.Count == 0) return;

		int lastQuality = 12;

		// Create a random item
		int itemID = Random.Range(0, list.Count);
		InvBaseItem baseItem = list[itemID];
		InvGameItem gameItem = new InvGameItem(itemID, baseItem);
		gameItem.quality = (InvGameItem.Quality)Random.Range(0, lastQuality);
		gameItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Add this item to the appropriate equipment slot
		equipment.Equip(gameItem);
	}
}
