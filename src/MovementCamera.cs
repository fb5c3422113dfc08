using UnityEngine;

public class MovementCamera : MonoBehaviour
{
    public GameObject target;
    // The point at the center of which you want to orbit
    private Vector3 point;
    public float speedMove = 1f;
    // Use this for initialization
    void Start()
    {
        // The orbit centre is read once, so later movement of the target is not followed.
        point = target.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Turns around world Y at 20 degrees per second times speedMove, whatever the frame rate.
        transform.RotateAround(point, new Vector3(0.0f, 1.0f, 0.0f), 20 * Time.deltaTime * speedMove);
    }
}
