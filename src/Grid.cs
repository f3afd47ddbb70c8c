/*
 * Editor gizmo that draws a unit grid: white lines at whole y and x values, and gray lines half a
 * unit between them. Horizontal lines span m_fWidth and vertical lines span m_fHeight.
 */
using UnityEngine;

public class Grid : MonoBehaviour
{
	public float m_fWidth = 16f;
	public float m_fHeight = 100f;
	public int m_iWidthLineCount = 100;
	public int m_iHeightLineCount = 17;

	void OnDrawGizmos()
	{
		Gizmos.color = Color.white;

		for (int i = 0; i < m_iWidthLineCount; i++)
		{
			Gizmos.DrawLine(new Vector3(0f, i, 0f), new Vector3(m_fWidth, i, 0f));
		}

		for (int i = 0; i < m_iHeightLineCount; i++)
		{
			Gizmos.DrawLine(new Vector3(i, 0f, 0f), new Vector3(i, m_fHeight, 0f));
		}
		
		Gizmos.color = Color.gray;
		for (int i = 0; i < m_iWidthLineCount; ++i)
		{
			Gizmos.DrawLine(new Vector3(0f, 0.5f + i, 0f), new Vector3(m_fWidth, 0.5f + i, 0f));
		}
		// One fewer gray vertical line stays inside the white ones: with a count of 17, white
		// lines sit at x 0 to 16 and gray ones at 0.5 to 15.5.
		for (int i = 0; i < m_iHeightLineCount - 1; ++i)
		{
			Gizmos.DrawLine(new Vector3(0.5f + i, 0f, 0f), new Vector3(0.5f + i, m_fHeight, 0f));
		}
	}
}
