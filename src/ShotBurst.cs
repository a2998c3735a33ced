/*
 * Destroys each spawned burst effect object one second after it appears.
 */
using UnityEngine;

public class ShotBurst : MonoBehaviour {
    void Awake()
    {
        Destroy(gameObject, 1f);
    }
}
