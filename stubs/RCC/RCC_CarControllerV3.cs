// Stand-in for Realistic Car Controller (RCC_CarControllerV3): a car that drives plainly, not vehicle physics.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    /// <summary>Only a car that canControl drives (false until the game hands it over); a car that
    /// cannot is left alone (its speed is 0).</summary>
    public bool canControl;
    /// <summary>True: RCC_AICarController on this car steers it along the waypoints.
    /// False: the player's inputs (Vertical, Horizontal axes) drive it.</summary>
    public bool AIController;
    /// <summary>Top speed in km/h.</summary>
    public float maxspeed = 220f;
    // Speed gained and lost in km/h a second; turn rate in degrees a second at full steer.
    const float Acceleration = 60f, Brake = 200f, SteerSpeed = 90f;

    float currentSpeed;

    void Update()
    {
        float dt = Time.deltaTime;
        if (dt <= 0f) return;

        if (!canControl)
        {
            currentSpeed = 0f;
            return;
        }

        float targetSpeed = 0f;
        float turn = 0f;
        if (AIController)
        {
            RCC_AICarController ai = GetComponent<RCC_AICarController>();
            if (ai != null && ai.enabled) ai.Steer(this, dt, out targetSpeed, out turn);
        }
        else
        {
            targetSpeed = Mathf.Clamp(Input.GetAxis("Vertical"), -1f, 1f) * maxspeed;
            turn = Mathf.Clamp(Input.GetAxis("Horizontal"), -1f, 1f) * SteerSpeed * dt;
        }
        targetSpeed = Mathf.Clamp(targetSpeed, -maxspeed, maxspeed);
        bool slowing = Mathf.Abs(targetSpeed) < Mathf.Abs(currentSpeed) || targetSpeed * currentSpeed < 0f;
        currentSpeed = Mathf.MoveTowards(currentSpeed, targetSpeed, (slowing ? Brake : Acceleration) * dt);
        currentSpeed = Mathf.Clamp(currentSpeed, -maxspeed, maxspeed);

        // Turning needs the wheels to roll; a car at a standstill does not spin in place.
        if (turn != 0f && Mathf.Abs(currentSpeed) > 0.1f)
        {
            transform.rotation = Quaternion.Euler(0f, Mathf.Sign(currentSpeed) * turn, 0f) * transform.rotation;
        }

        Vector3 forward = transform.forward;
        forward.y = 0f;
        forward = forward.sqrMagnitude > 0f ? forward.normalized : Vector3.zero;
        Vector3 velocity = forward * (currentSpeed / 3.6f);

        // A car with a moving Rigidbody is carried by its velocity (gravity keeps its vertical
        // part); without one it is moved directly.
        Rigidbody body = GetComponent<Rigidbody>();
        if (body != null && !body.isKinematic)
        {
            body.velocity = new Vector3(velocity.x, body.velocity.y, velocity.z);
        }
        else
        {
            transform.position += velocity * dt;
        }
    }
}
