// Stand-in for Vuforia, the AR engine and its camera device: the controllers keep the callbacks
// that scripts register, and call them when the host starts the camera, pauses or resumes the app,
// or reports a device pose status. The camera device keeps the focus mode it was given.
using System;
using UnityEngine;

namespace Vuforia
{
    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE, LIMITED, TRACKED }
        public enum StatusInfo { NORMAL, INITIALIZING, RELOCALIZING }
    }

    public class DeviceTrackerARController
    {
        public static readonly DeviceTrackerARController Instance = new DeviceTrackerARController();
        Action<TrackableBehaviour.Status, TrackableBehaviour.StatusInfo> poseStatusChanged;

        public void RegisterDevicePoseStatusChangedCallback(Action<TrackableBehaviour.Status, TrackableBehaviour.StatusInfo> callback) => poseStatusChanged += callback;
        public void UnregisterDevicePoseStatusChangedCallback(Action<TrackableBehaviour.Status, TrackableBehaviour.StatusInfo> callback) => poseStatusChanged -= callback;

        /// <summary>The host reports the device's pose status.</summary>
        public void ReportPoseStatus(TrackableBehaviour.Status status, TrackableBehaviour.StatusInfo statusInfo) => poseStatusChanged?.Invoke(status, statusInfo);
    }

    public class VuforiaARController
    {
        public static readonly VuforiaARController Instance = new VuforiaARController();
        Action started;
        Action<bool> paused;

        public void RegisterVuforiaStartedCallback(Action callback) => started += callback;
        public void RegisterOnPauseCallback(Action<bool> callback) => paused += callback;
        public void UnregisterVuforiaStartedCallback(Action callback) => started -= callback;
        public void UnregisterOnPauseCallback(Action<bool> callback) => paused -= callback;

        /// <summary>The host starts the camera, pauses or resumes the app.</summary>
        public void StartCamera() => started?.Invoke();
        public void Pause() => paused?.Invoke(true);
        public void Resume() => paused?.Invoke(false);
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }
        public static readonly CameraDevice Instance = new CameraDevice();
        public FocusMode focusMode;

        public void SetFocusMode(FocusMode mode) => focusMode = mode;
    }
}
