/*
 * Picks one of five lighting presets from the device's local hour at start and applies it to a
 * directional light and the scene's ambient colours. The chosen period is recorded in
 * currentDayTime, and HandleLight copies the preset's intensity and colours into the light and
 * RenderSettings.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class TimeHandler : MonoBehaviour
{
    enum dayTime
    {
        matin,
        midi,
        apres_midi,
        soir_debut,
        soir
    }

    [Serializable]
    struct LightSettingStruct
    {
        public float DirectionalIntensity;
        public Color SkyColor;
        public Color EquatorColor;
    };
    [SerializeField] private Light DirLight;
    /// <summary>
    /// Needs at least five entries, ordered to match the dayTime values; a shorter list throws when
    /// its index is reached.
    /// </summary>
    [SerializeField] private List<LightSettingStruct> LisghtSetting;

    dayTime currentDayTime;
    // Start is called before the first frame update
    void Start()
    {
        var time = System.DateTime.UtcNow;
        time = time.ToLocalTime();
        // The hour is in 0–23; at 14:30 it parses to 14, which selects midi and preset 1.
        int hour = int.Parse(time.ToString("HH"));
        if (hour >= 6 && hour < 8)
        {
        currentDayTime = dayTime.matin;
        HandleLight(LisghtSetting[0]);
        }
        else if (hour >= 8 && hour < 15)
        {
            currentDayTime = dayTime.midi;
            HandleLight(LisghtSetting[1]);
        }
        else if (hour >= 15 && hour < 18)
        {
            currentDayTime = dayTime.apres_midi;
            HandleLight(LisghtSetting[2]);
        }
        else if (hour >= 18 && hour < 20)
        {
            currentDayTime = dayTime.soir_debut;
            HandleLight(LisghtSetting[3]);
        }
        else if (hour >= 20 || hour >= 0)
        {
            currentDayTime = dayTime.soir;
            HandleLight(LisghtSetting[4]);
        }
    }

    private void HandleLight(LightSettingStruct preset)
    {
       DirLight.intensity = preset.DirectionalIntensity;
       RenderSettings.ambientLight = preset.SkyColor;
       RenderSettings.ambientEquatorColor = preset.EquatorColor;
    }

}
