using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simple example script that will randomize the item passed to the specified InveEquipment script.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	/// <summary>
	/// On click, equips one random item from the first database with random quality and level.
	/// </summary>
	void OnClick ()
	{
		if (equipment == null) return;
		List<InvBaseItem> items = InvDatabase.list[0].items;
		// An empty list would make Random.Range(0, 0) return 0 and indexing would throw, hence the
		// early return.
		if (items.Count == 0) return;
		int max = 12;
		int rnd = Random.Range(0, items.Count);

		InvBaseItem item = items[rnd];
		// The list index is passed as the item id here.
		InvGameItem gi = new InvGameItem(rnd, item);
		gi.quality = (InvGameItem.Quality)Random.Range(0, max);
		gi.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
		equipment.Equip(gi);
	}
}
