/*
 * Smoothly moves the camera so that a point 0.75 units above the target, shifted by a damped
 * offset, sits at the viewport centre. Subclasses hook in through OnUpdate, which runs each frame
 * before positioning and can retarget offsetDestination.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public Transform target;
    private Camera _camera;

    public float dampTime = 0.15f;

    private Vector3 velocity = Vector3.zero;
    public Vector2 offsetValue = Vector2.zero;
    protected Vector2 offset = Vector2.zero;
    protected Vector2 offsetDestination = Vector2.zero;
    private Vector2 offsetVelocity = Vector2.zero;
    public float offsetDampTime = 0.15f;
    
	// Use this for initialization
	void Start () {
		if(target == null) {
			throw new UnityException("Camera follow doesn't have target!");
		}
        _camera = GetComponent<Camera>();
        offsetDestination = offsetValue;
    }

    public virtual void OnUpdate()
    {

    }
	
	// Update is called once per frame
	void Update () {
        OnUpdate();
        if (target) {
            // Offset damping stops once it is within 0.1 units of its destination.
            if((offset - offsetDestination).magnitude > 0.1f)
            {
                offset = Vector2.SmoothDamp(offset, offsetDestination, ref offsetVelocity, offsetDampTime, float.MaxValue, Time.deltaTime);
            }

            Vector3 point = target.position - new Vector3(offset.x, offset.y);
            Vector3 viewportPoint = _camera.WorldToViewportPoint(new Vector3(point.x, point.y + 0.750f, point.z));
            // delta is the world-space gap from the view centre at the point's depth to the point;
            // e.g. point (5, 2.75) and centre (3, 2.75) give delta (2, 0).
            Vector3 delta = new Vector3(point.x, point.y + 0.750f, point.z) - _camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, viewportPoint.z));
            Vector3 destination = transform.position + delta;
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }
	}
}
