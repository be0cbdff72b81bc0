using UnityEngine;
using UnityEngine.UI;

public class openUrl : MonoBehaviour
{
    [SerializeField] Text myText;

    // Update is called once per frame
    void Update()
    {
        // Holds this object at the world origin every frame, overriding other movement.
        gameObject.transform.position = Vector3.zero;
    }

}
