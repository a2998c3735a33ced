using UnityEngine;

/// <summary>
/// Keeps the object's collider in play while hiding its mesh from the first frame.
/// </summary>
public class InvisibleObstacle : MonoBehaviour
{
    MeshRenderer rend;

    void Awake()
    {
        rend = GetComponent<MeshRenderer>();   
        rend.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
