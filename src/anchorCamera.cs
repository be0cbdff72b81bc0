using UnityEngine;

public class anchorCamera : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Pins this object to the world origin every frame, overriding other movement.
        gameObject.transform.position = Vector3.zero;
    }
}
