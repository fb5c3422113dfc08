// Stand-in for Realistic Car Controller (RCC_Camera): follows the player's car from behind and above while enabled.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    RCC_CarControllerV3 playerCar;
    const float Distance = 6f, Height = 2f;

    public void SetPlayerCar(GameObject player)
    {
        playerCar = player != null ? player.GetComponent<RCC_CarControllerV3>() : null;
        if (player != null && playerCar == null)
        {
            Debug.LogError("RCC_Camera.SetPlayerCar: " + player.name + " has no RCC_CarControllerV3");
        }
    }

    void LateUpdate()
    {
        if (playerCar == null) return;
        Transform car = playerCar.transform;
        Vector3 back = car.forward;
        back.y = 0f;
        back = back.sqrMagnitude > 0f ? back.normalized : Vector3.forward;
        // Fixed offset and no smoothing, unlike Realistic Car Controller's camera, which damps its
        // follow.
        transform.position = car.position - back * Distance + Vector3.up * Height;
        transform.LookAt(car.position);
    }
}
