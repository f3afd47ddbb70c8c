/*
 * Extends the NGUI UIWrapContent recycled list. It creates a fixed number of child items from a
 * prefab, then limits the index range to negative indices for a Top start or positive ones for a
 * Bottom start.
 */
using UnityEngine;

public class ReuseContent : UIWrapContent
{
	public enum StartPointType
	{
		Top,
		Bottom,
	};

	public StartPointType	StartPoint;
	public bool				InspectorLoad;
	public GameObject		TargetPrefab;

	public int				ItemCount;
	public int				MakeMinCount;
	private int				InitCount;
	
	#region Public Methods

	protected override void Start()
	{
		base.Start();

		Init();
	}

	protected void Init()
	{
		// Without a prefab nothing is built, and setup is left to callers of PreMakeItems,
		// SetContentInfo and ReDisplay.
		if (TargetPrefab == null)	return;

		PreMakeItems(TargetPrefab,MakeMinCount);

		SetContentInfo(ItemCount,itemSize,null,StartPoint);
		
		ReDisplay();
	}

	public void PreMakeItems(GameObject itemPrefab, int minCount)
	{
		if (TargetPrefab == null)
		{
			TargetPrefab = itemPrefab;
		}
		
		for (int count = 0; count < minCount; count++)
		{
			NGUITools.AddChild(gameObject, TargetPrefab);
		}
	}

	public void SetContentInfo(int loopCount, int size, UIWrapContent.OnInitializeItem callback, StartPointType startPoint = StartPointType.Top)
	{
		// For 10 items InitCount is 9, giving indexes -9..0 from the top or 0..9 from the bottom.
		// A single item gets -1 instead of 0, giving 1..0 or 0..1 rather than both bounds at 0.
		InitCount = loopCount - 1;
		if (InitCount == 0)	InitCount = -1;
		
		itemSize = size;
		StartPoint = startPoint;
		
		onInitializeItem = callback;

		SetStartPoint();
	}

	public void ReDisplay()
	{
		SortBasedOnScrollMovement();
		WrapContent();
	}

	public void UpdateAll()
	{
		foreach (Transform t in transform)
		{
			if (t.gameObject.activeSelf)
			{
				// The index comes from vertical position; for example, y = -300 with itemSize 100
				// gives -3.
				int index = Mathf.RoundToInt(t.localPosition.y / itemSize);
				UpdateItem(t, index);
			}
		}
	}

	private void SetStartPoint()
	{
		switch(StartPoint)
		{
		case StartPointType.Top:
			minIndex = -InitCount;
			maxIndex = 0;
			break;
		case StartPointType.Bottom:
			minIndex = 0;
			maxIndex = Mathf.Abs(InitCount);
			break;
		}
	}
	
	#endregion
}
