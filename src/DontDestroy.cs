using UnityEngine;

/// <summary>
/// Keeps this object when scenes load; each load of a scene that contains it adds another copy.
/// </summary>
public class DontDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(gameObject);
	}
}
