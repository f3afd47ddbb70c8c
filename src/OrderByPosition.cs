/*
 * Sets the renderer's sorting order once at Start from world y, as -round(y × 10) with halves
 * rounded away from zero; e.g. y 1.25 gives -13. It uses the given transform, or this object's
 * own.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class OrderByPosition : MonoBehaviour {

    [SerializeField]
    private Vector3 WorldPosition;

    public Transform transform;

	// Use this for initialization
	void Start () {
	    if(transform == null)
        {
            this.transform = this.GetComponent<Transform>();
        }

        Renderer renderer = this.GetComponent<Renderer>();
        renderer.sortingOrder = -(int)System.Math.Round((this.transform.position.y * 10), System.MidpointRounding.AwayFromZero);
        WorldPosition = transform.position;
	}
}
