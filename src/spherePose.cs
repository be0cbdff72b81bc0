/*
 * Places this object in front of a tracker object once, can then snap it to an image target's
 * pose, and lets the user type a new pose, while the current pose and camera distance are shown in
 * UI text each frame. The first call to either HandlePose overload activates the object and sets
 * doneOnce, so later calls to both do nothing. The overload taking ImageTargetInfos then starts
 * UpdatePose, which overwrites that first placement a tenth of a second later. HandleNewPose can
 * be called any number of times and sets the world pose straight from the input fields.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class spherePose : MonoBehaviour
{
    [SerializeField] private Text Position;
    [SerializeField] private Text Rotation;
    [SerializeField] private Text Scale;

    [SerializeField] private Text Distance;

    [SerializeField] private InputField positionXInput;
    [SerializeField] private InputField positionYInput;
    [SerializeField] private InputField positionZInput;

    [SerializeField] private InputField rotationXInput;
    [SerializeField] private InputField rotationYInput;
    [SerializeField] private InputField rotationZInput;

    [SerializeField] private InputField scaleInput;

    [SerializeField] private GameObject trackers;
    [SerializeField] private GameObject instruction;
    [SerializeField] private GameObject notification;


    private Vector3 trackerStartingPose;

    private GameObject camera;


    /// <summary>
    /// Set by the first HandlePose call of either overload, after which both overloads return at
    /// once.
    /// </summary>
    private bool doneOnce = false;

    void Awake()
    {
       camera = GameObject.FindGameObjectWithTag("MainCamera");
    }
    // Update is called once per frame
    void Update()
    {
        // Only Position is checked, so the Rotation, Scale and Distance texts are used without a
        // check once it is assigned.
        if (Position)
        {
    

            Position.text =   transform.localPosition.x.ToString("0.000") + ", " + transform.localPosition.y.ToString("0.000") + ", " + transform.localPosition.z.ToString("0.000");
            Rotation.text =  transform.eulerAngles.x.ToString("0.000") + ", " + transform.eulerAngles.y.ToString("0.000") + ", " + transform.eulerAngles.z.ToString("0.000");

        
            // Only the x component is shown, which matches the uniform scale that HandleNewPose
            // sets.
            Scale.text =  transform.localScale.x.ToString("0.000") + "";
      

            Distance.text = string.Format("{0}", Vector3.Distance(Camera.main.transform.position, transform.position));
        }
    }

    // move sphere
    public void HandlePose()
    {
        if(doneOnce)
        {
            return;
        }
        
        gameObject.SetActive(true);
        transform.position = trackers.transform.position;
         // Moves 100 units along the tracker's forward in world space, so a tracker at (0,0,0)
         // facing (0,0,1) puts the object at (0,0,100).
         transform.Translate(trackers.transform.forward * 100, Space.World);
        trackerStartingPose = transform.position;
        instruction?.SetActive(false);
        notification?.SetActive(true);

        doneOnce = true;
    }

    // move sphere
    public void HandlePose(ImageTargetInfos imageInfos)
    {
        if(doneOnce)
        {
            return;
        }
        gameObject.SetActive(true);
        transform.position = trackers.transform.position;
         transform.Translate(trackers.transform.forward * 100, Space.World);
        trackerStartingPose = transform.position;
        instruction?.SetActive(false);
        notification?.SetActive(true);

        doneOnce = true;
        StartCoroutine(UpdatePose(imageInfos));
    }

    IEnumerator UpdatePose(ImageTargetInfos imageInfos)
    {
        // After the wait, the image target's position, rotation and scale replace the forward
        // placement that HandlePose just made.
        yield return new WaitForSeconds(0.1f);
        transform.position = imageInfos.Position;
        transform.eulerAngles = imageInfos.Rotation;
        transform.localScale = imageInfos.Scale;
        trackerStartingPose = transform.position;
        instruction?.SetActive(false);
        notification?.SetActive(true);
    }

    public void HandleNewPose()
    {
        float x, y, z = 0;
        CultureInfo Ci = new CultureInfo("en-US");
        // Commas become dots so "1,5" reads as 1.5, but "1,000" becomes 1, not 1000; a failed
        // parse leaves the value at 0.
        float.TryParse(positionXInput.text.Replace(',', '.'), NumberStyles.Float, Ci, out x);
        float.TryParse(positionYInput.text.Replace(',', '.'), NumberStyles.Float, Ci, out y);
        float.TryParse(positionZInput.text.Replace(',', '.'), NumberStyles.Float, Ci, out z);
        float x_r, y_r, z_r = 0;

        float.TryParse(rotationXInput.text.Replace(',', '.'), NumberStyles.Float, Ci, out x_r);
        float.TryParse(rotationYInput.text.Replace(',', '.'), NumberStyles.Float, Ci, out y_r);
        float.TryParse(rotationZInput.text.Replace(',', '.'), NumberStyles.Float, Ci, out z_r);

        float scale = 0.05f;
        // Empty or unparsable scale text keeps 0.05, and the result is applied equally to all
        // three axes.
        if (float.TryParse(scaleInput.text.Replace(',', '.'), NumberStyles.Float, Ci, out float typedScale)) scale = typedScale;




        Vector3 pos = new Vector3(x, y, z);
        Vector3 rot = new Vector3(x_r, y_r, z_r);
        Vector3 target_scale = Vector3.one * scale;

        transform.position = pos;
        transform.eulerAngles = rot;
        transform.localScale = target_scale;
    }


}
