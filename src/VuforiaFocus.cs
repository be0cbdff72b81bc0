/*
 * Keeps the camera in continuous autofocus by setting that mode once Vuforia has started and again
 * each time the app resumes. Both callbacks are registered in Start and removed in OnDestroy.
 */
using UnityEngine;
using Vuforia;

public class VuforiaFocus : MonoBehaviour 
{
    #region MONOBEHAVIOUR_PUBLIC_METHODS
    void Start ()
    {
        VuforiaARController vuforia = VuforiaARController.Instance;
        vuforia.RegisterVuforiaStartedCallback(OnVuforiaStarted);
        vuforia.RegisterOnPauseCallback(OnPaused);
    }

    void OnDestroy()
    {
        // Unregistering keeps Vuforia from calling these handlers after this component is
        // destroyed.
        VuforiaARController vuforia = VuforiaARController.Instance;
        vuforia.UnregisterVuforiaStartedCallback(OnVuforiaStarted);
        vuforia.UnregisterOnPauseCallback(OnPaused);
    }
    #endregion // MONOBEHAVIOUR_PUBLIC_METHODS



    #region PRIVATE_METHODS
    void OnVuforiaStarted()
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }


    void OnPaused(bool paused)
    {
        if (!paused) // Resumed
        {
            // Set again autofocus mode when app is resumed
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        }
    }
    #endregion // PRIVATE_METHODS
}
