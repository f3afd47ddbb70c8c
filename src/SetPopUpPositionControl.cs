using UnityEngine;

/// <summary>
/// Set popu position control.
/// </summary>
public class SetPopUpPositionControl : MonoBehaviour
{
    [SerializeField]
    private Transform m_Target; /// Monster object position
    [SerializeField]
    private Camera m_GameCamera; /// in-game main camera
    [SerializeField]
    private Camera m_UiCamera; /// NGUI main camera
    [SerializeField]
    private Vector3 m_Offset; /// Popup position offset

    private Transform m_Transform;
    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        m_Transform = transform;
    }
    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        if (m_GameCamera == null) m_GameCamera = Camera.main;
        if (m_UiCamera == null) m_UiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    }
    /// <summary>
    /// Sets the target.
    /// </summary>
    /// <param name="target">Target.</param>
    public void SetTarget(Transform target)
    {
        m_Target = target;
        // Every new target resets the offset to (156, 101, 0), replacing any value set in the
        // inspector.
        m_Offset = new Vector3(156f, 101f, 0f);
    }
    /// <summary>
    /// Raises the late update event.
    /// </summary>
    private void LateUpdate()
    {
        // Runs in LateUpdate so the popup uses the target's position after this frame's movement.
        SetPosition();
    }
    /// <summary>
    /// Sets the position.
    /// </summary>
    private void SetPosition()
    {
        // With no target the popup stays where it was last placed.
        if (m_Target == null) return;

        Vector3 worldPosition = m_GameCamera.WorldToViewportPoint(m_Target.position);
        transform.position = m_UiCamera.ViewportToWorldPoint(worldPosition);

        // The offset is in UI local units and is added after the screen mapping.
        worldPosition = m_Transform.localPosition + m_Offset;

        // Floor, not truncation: 10.7 becomes 10 and -3.2 becomes -4.
        worldPosition.x = Mathf.FloorToInt(worldPosition.x);
        worldPosition.y = Mathf.FloorToInt(worldPosition.y);
        worldPosition.z = 0f;

        m_Transform.localPosition = worldPosition;
    }
}
