/*
 * Each frame, smoothly pans the camera so the target sits at screen centre plus offset; with no
 * target the camera stays where it is.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public bool lockZ;
	
    public Vector3 offset;
	
    public Transform target;
	
    public float dampTime = 0.15f;
	
    private Vector3 velocity = Vector3.zero;
	
	private Camera myCamera;
	
	private Vector3 delta;
	
	private Vector3 destination;
	
    void Start () {
		myCamera = GetComponent<Camera>();
	}
	
    void Update () {
        if (target)
        {
			if(lockZ == true) {
				Vector3 pointz = myCamera.WorldToViewportPoint(target.position);	
        		// Measuring the centre point at the target's own depth leaves delta with no
        		// forward part, so the camera keeps its distance.
        		delta = target.position - myCamera.ViewportToWorldPoint(new Vector3(0.5F, 0.5F, pointz.z));
			}
			else {
				delta = target.position - myCamera.ViewportToWorldPoint(new Vector3(0.5F, 0.5F, 0.5F));
			}
			
			destination = transform.position + delta;
			transform.position = Vector3.SmoothDamp(transform.position, destination + offset, ref velocity, dampTime);  
        }
    }
}
