/*
 * Keeps an NGUI slider over a world-space target: each LateUpdate maps the target from the game
 * camera's viewport into the UI camera, adds an offset and snaps the result to whole units.
 */
using UnityEngine;

public class HpBar : MonoBehaviour
{
    [SerializeField]
    private Transform m_Target;
    [SerializeField]
    private Camera m_GameCamera;
    [SerializeField]
    private Camera m_UiCamera;
    [SerializeField]
    private Vector3 m_Offset;
    [SerializeField]
    private UISlider m_FilledSprite;

    private Transform m_Transform;

    private void Reset()
    {
        FollowTarget();
    }

    private void Awake()
    {
        m_Transform = transform;
        // Replaces any serialized slider with the UISlider on this object.
        m_FilledSprite = GetComponent<UISlider>();
    }

    private void Start()
    {
        // Unset cameras default to the main camera and to the NGUI camera for this object's layer.
        if (m_GameCamera == null)
        {
            m_GameCamera = Camera.main;
        }

        if (m_UiCamera == null)
        {
            m_UiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
    }

    private void LateUpdate()
    {
        FollowTarget();
    }

    public void SetTarget(Transform target, Vector3 offset)
    {
        m_Target = target;
        m_Offset = offset;
    }

    public void SetProgress(float val)
    {
        m_FilledSprite.value = val;
    }

    private void FollowTarget()
    {
        if (m_Target == null)
        {
            return;
        }

        Vector3 screenPoint = m_GameCamera.WorldToViewportPoint(m_Target.position);

        transform.position = m_UiCamera.ViewportToWorldPoint(screenPoint);

        // The offset is added in local space after the move, then x and y are floored and z is
        // zeroed; for example, a local result of (10.7, -3.2) becomes (10, -4, 0).
        screenPoint = m_Transform.localPosition + m_Offset;

        screenPoint.x = Mathf.FloorToInt(screenPoint.x);
        screenPoint.y = Mathf.FloorToInt(screenPoint.y);
        screenPoint.z = 0;

        m_Transform.localPosition = screenPoint;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
