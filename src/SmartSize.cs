/*
 * Keeps a container's width equal to its children's widths plus 80 units between each pair,
 * recomputing whenever the child count changes, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SmartSize : MonoBehaviour
{
	private RectTransform TFM;
	private int childCount;

	void Start ()
	{
		Resize();
	}

	public void Resize()
	{
		if(TFM == null)
        {
            TFM = transform as RectTransform;
		}

		childCount = TFM.childCount;

		Vector2 size = TFM.sizeDelta;

		size.x = 0f;
		for(int i = 0, l = childCount; i < l; i++)
		{
			RectTransform child = TFM.GetChild(i) as RectTransform;
			size.x += child.sizeDelta.x;
		}

		// e.g. three 474-wide children give 1422 + 160 = 1582; one or zero children add no gap.
		size.x += 80 * Mathf.Max(childCount - 1, 0);

		TFM.sizeDelta = size;
	}

	void Update ()
	{
		if(TFM.childCount != childCount)
		{
			Resize();
		}
	}
}
