using UnityEngine;

/// <summary>
/// Example script showing how to create items with specific IDs.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			// Adds an InvEquipment component when none is present.
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// The integer Random.Range excludes its upper bound, so quality runs from 0 to 11.
			int lastQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(id);

				if (bi != null)
				{
					InvGameItem item = new InvGameItem(id, bi);
					item.quality = (InvGameItem.Quality)Random.Range(0, lastQuality);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// The component removes itself after this one pass, even when there are no itemIDs.
		Destroy(this);
	}
}
