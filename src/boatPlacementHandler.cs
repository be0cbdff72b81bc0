/*
 * Lets the user place a model by touch, either in drag-translation mode or with a twist rotation
 * around one chosen axis. Held buttons grow or shrink it uniformly every frame at one of four
 * selectable speeds, and each axis is clamped. Awake starts in translate mode at the 0.5 speed, so
 * the highlighted button and the behaviour agree from the first frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Touch;
public class boatPlacementHandler : MonoBehaviour
{
    private bool isScaleUp;
    private bool isScaleDown;
    [SerializeField] private float fixedScalingSpeed = 0.5f;
    private float scalingSpeed;
    [SerializeField] private Button zero_one, one, two, four;
    [SerializeField] private GameObject commandButton;

    void Awake()
    {
        HandleZero_one();
        EnableTranslate();
    }

    public void HandleX()
    {
        EnableRotation();
        // Resetting first leaves a rotation around x alone; HandleY and HandleZ give (0,-1,0) and
        // (0,0,-1) the same way.
        GetComponent<LeanTwistRotateAxis>().Axis = Vector3.zero;
        GetComponent<LeanTwistRotateAxis>().Axis.x = 1;
    }
    public void HandleY()
    {
        EnableRotation();
        GetComponent<LeanTwistRotateAxis>().Axis = Vector3.zero;
        GetComponent<LeanTwistRotateAxis>().Axis.y = -1;
    }
    public void HandleZ()
    {
        EnableRotation();
        GetComponent<LeanTwistRotateAxis>().Axis = Vector3.zero;
        GetComponent<LeanTwistRotateAxis>().Axis.z = -1;
    }

    public void EnableRotation()
    {
        GetComponent<LeanTwistRotateAxis>().enabled = true;
    }
    public void DisableRotation()
    {
        GetComponent<LeanTwistRotateAxis>().enabled = false;
    }

    public void EnableTranslate()
    {
        GetComponent<LeanDragTranslate>().enabled = true;
        commandButton.SetActive(true);
        // The two modes exclude each other only in this direction; enabling rotation leaves
        // dragging on.
        DisableRotation();
    }
    public void DisableTranslate()
    {
        GetComponent<LeanDragTranslate>().enabled = false;
        commandButton.SetActive(false);
    }




    void Update()
    {
        HandleScaling();
    }

    public void ScaleUp()
    {
        isScaleUp = true;
    }

    public void ScaleDown()
    {
        isScaleDown = true;
    }

    public void StopScaling()
    {
        isScaleDown = false;
        isScaleUp = false;
    }

    void HandleScaling()
    {
        if (isScaleUp)
        {
            // Growth per second is scalingSpeed × fixedScalingSpeed. At speed 2 and the default
            // 0.5 that is 1 unit per second, about 0.0167 per frame at 60 fps. Scaling up wins if
            // both flags are set.
            transform.localScale += Vector3.one * scalingSpeed * Time.deltaTime * fixedScalingSpeed;
            clampScale();
        }
        else if (isScaleDown)
        {
            transform.localScale -= Vector3.one * scalingSpeed * Time.deltaTime * fixedScalingSpeed;
            clampScale();
        }

    }

    public void clampScale()
    {
        // Each axis is held between 0.0008 and 50, so shrinking never reaches zero or goes
        // negative.
        var newScale = new Vector3();
        newScale.x = Mathf.Clamp(transform.localScale.x, 0.0008f, 50);
        newScale.y = Mathf.Clamp(transform.localScale.y, 0.0008f, 50);
        newScale.z = Mathf.Clamp(transform.localScale.z, 0.0008f, 50);
        transform.localScale = newScale;
    }

    



    public void HandleZero_one()
    {
        scalingSpeed = 0.5f;
         ResetOtherButtonColor(zero_one);

    }

     public void HandleOne()
    {
        scalingSpeed = 1f;
        ResetOtherButtonColor(one);
    }


     public void HandleTwo()
    {
        scalingSpeed = 2f;
        ResetOtherButtonColor(two);
    }


     public void HandleFour()
    {
        scalingSpeed = 4f;
        ResetOtherButtonColor(four);
    }

    /// <summary>
    /// All four buttons are reset to white before the current one turns green, so exactly one shows
    /// as selected.
    /// </summary>
    private void ResetOtherButtonColor(Button current) 
    {
        zero_one.GetComponent<Image>().color = Color.white;
        one.GetComponent<Image>().color = Color.white;
        two.GetComponent<Image>().color = Color.white;
        four.GetComponent<Image>().color = Color.white;
        current.GetComponent<Image>().color = Color.green;
    }
}
