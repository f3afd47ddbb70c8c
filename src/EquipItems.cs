using UnityEngine;

/// <summary>
/// This script will equip and possibly modify all of the specified item IDs by copying their values into an InvEquipment class in runtime.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// Specify all IDs of items you wish to equip when the object loads.
	/// </summary>

	public int[] itemIDs;

	/// <summary>
	/// Runs once at start-up: equips each listed item with random quality and level, then removes
	/// this component.
	/// </summary>
	void Start ()
	{
		// If the item list is valid...
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment ieq = GetComponent<InvEquipment>();

			// If the equipment script is missing, add it
			if (ieq == null) ieq = gameObject.AddComponent<InvEquipment>();
			// Quality is picked from 0 to 11, since Random.Range with ints excludes the upper
			// bound.
			int max = 12;

			// For every ID, find the item in the database, create a copy of it, then equip it.
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem newItem = new InvGameItem(id, baseItem);
					newItem.quality = (InvGameItem.Quality)Random.Range(0, max);
					newItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					ieq.Equip(newItem);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// This script is no longer needed as it only runs once
		Destroy(this);
	}
}
