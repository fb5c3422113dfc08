using UnityEngine;

public class Crowd : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
        // The int overload excludes the maximum, so Style is 1 to 6.
        int i = Random.Range (1, 7);
        GetComponent<Animator>().SetInteger ("Style", i);
    }

}
