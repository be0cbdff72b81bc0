/*
 * Logs Vuforia device pose status changes for as long as this component lives, from Awake to
 * OnDestroy. Once the scene's video starts playing, it reveals a list of objects after a short
 * delay. It also gives UI callbacks a way to load a scene by build index, quit the application and
 * show or hide a social panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine;
using Vuforia;

public class Manager : MonoBehaviour
{
    public VideoPlayer VideoPlayer;
    public List<GameObject> ObjectsToShow;
    public GameObject Socials;
    
    void Awake()
    {
        DeviceTrackerARController.Instance.RegisterDevicePoseStatusChangedCallback(OnStatusChanged);
    }
    
    void OnStatusChanged(TrackableBehaviour.Status status, TrackableBehaviour.StatusInfo statusInfo)
    {
        Debug.LogFormat("Status is: {0}, statusInfo is: {1}", status, statusInfo);
    }

    void OnDestroy()
    {
        DeviceTrackerARController.Instance.UnregisterDevicePoseStatusChangedCallback(OnStatusChanged);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any player assigned in the inspector with the first one found in the scene; if
        // none is found, ObjectsToShow are never activated.
        VideoPlayer = FindObjectOfType<VideoPlayer>();
        
        if(VideoPlayer)
        {
            VideoPlayer.started += ShowAll;   
        }
    }

    void ShowAll(VideoPlayer source)
    {
        StartCoroutine(ShowAll());
    }

    IEnumerator ShowAll()
    {
        // Activation happens 0.1 seconds after the video reports it has started.
        yield return new WaitForSeconds(0.1f);
        foreach (var obj in ObjectsToShow)
        {
            obj.SetActive(true);
        }
    }
    public void ChangeScene(int index)
    {
        SceneManager.LoadScene(index);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void ToogleSocials()
    {
        Socials.SetActive(!Socials.activeSelf);
    }

}
