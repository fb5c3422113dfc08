/*
 * Rotates this object to one of the Light Euler angle sets, chosen at random.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{

    public Vector3[] Light;

    void Start()
    {
        int Rand = Random.Range(0, Light.Length);
        transform.rotation = Quaternion.Euler(Light[Rand]);
    }
}
