/*
 * Moves this object along the line from the main camera through it while a direction flag is
 * nonzero, at a speed that can be set from text. Button handlers set the flag to 1 or -1, and
 * release clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class moveObject : MonoBehaviour
{

    [SerializeField] float moveSpeed = 1;
    [SerializeField]float moveForward;

    public Transform sourceInfo;
    private Text infoText;
    private GameObject camera;


    void Start()
    {
        
    }

    void Awake()
    {
        camera = GameObject.FindGameObjectWithTag("MainCamera");
    }

   


    void Update()
    {
        if(moveForward != 0)
        {
            // A positive moveForward pushes the object away from the camera, and a negative one
            // pulls it toward the camera.
            var direction = transform.position - camera.transform.position;
            direction = direction.normalized;
            transform.Translate(direction * Time.deltaTime * moveSpeed * moveForward, Space.World);
        }
    }

    public void SetSpeed(string speedValue)
    {
        // A string that fails to parse sets moveSpeed to 0, which stops movement.
        float.TryParse(speedValue, out moveSpeed);
    }

    public void MoveForward()
    {
        moveForward = 1;
    }

        public void MoveBackWard()
    {
        moveForward = -1;
    }

    public void stopMoving()
    {
        moveForward = 0;
    }

     public void pressed()
    {
        print("active");
    }

        public void released()
    {
        print("desactivated");
        stopMoving();
    }

    public void SaveMarkerInfo(Transform info)
    {
        sourceInfo = info;
    }
}
