/*
 * Builds the two build scenes in code: Register puts Menu at index 0 and AR at index 1 as
 * delegates, which Engine.Load calls with loading set, so the components added here get Awake only
 * after the whole scene exists. Make creates an object with a tag and an active state. Set writes
 * a named field by reflection, private ones included. AR fills TimeHandler's five light presets
 * through its private nested struct, then wires the boat's speed buttons, the sphere's texts and
 * input fields, the share button and the image target's pose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>The build scenes, built in code as the host would load them, with the values the Inspector would set.</summary>
public static class Scenes
{
    public static void Register()
    {
        // Clearing first keeps exactly two scenes at indexes 0 and 1 when Register is called
        // again, as each test's constructor does.
        Engine.buildScenes.Clear();
        Engine.buildScenes.Add(Menu);
        Engine.buildScenes.Add(AR);
    }

    static GameObject Make(string name, string tag = "Untagged", bool active = true)
    {
        var gameObject = new GameObject(name) { tag = tag };
        // Objects made inactive here get no Awake at load, because Engine.Load only wakes active
        // objects.
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>Sets a field as the Inspector does, private [SerializeField] ones included.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    static void Menu()
    {
        Make("MainCamera", "MainCamera").AddComponent<Camera>();
        var manager = Make("Manager").AddComponent<Manager>();
        // Title and Buttons start inactive; the tests expect them to become active only after the
        // video starts.
        manager.ObjectsToShow = new List<GameObject> { Make("Title", active: false), Make("Buttons", active: false) };
        manager.Socials = Make("Socials");
        Make("Video").AddComponent<VideoPlayer>();
    }

    static void AR()
    {
        var camera = Make("ARCamera", "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<VuforiaFocus>();
        camera.AddComponent<anchorCamera>();

        var sun = Make("Sun");
        var timeHandler = sun.AddComponent<TimeHandler>();
        Set(timeHandler, "DirLight", sun.AddComponent<Light>());
        // The preset struct is private and nested, so it is found by name, and the list is built
        // with that element type through MakeGenericType.
        var preset = typeof(TimeHandler).GetNestedType("LightSettingStruct", BindingFlags.NonPublic);
        var presets = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(preset));
        // matin, midi, apres_midi, soir_debut, soir: light intensity, sky colour, equator colour.
        foreach (var (intensity, sky, equator) in new[] {
            (0.6f, new Color(1, 0.75f, 0.55f), new Color(0.9f, 0.7f, 0.6f)),
            (1.2f, new Color(1, 1, 1), new Color(0.9f, 0.9f, 0.9f)),
            (1f, new Color(1, 0.95f, 0.85f), new Color(0.85f, 0.8f, 0.7f)),
            (0.7f, new Color(1, 0.6f, 0.4f), new Color(0.7f, 0.5f, 0.4f)),
            (0.2f, new Color(0.2f, 0.25f, 0.45f), new Color(0.15f, 0.15f, 0.3f)) })
        {
            // CreateInstance gives a boxed struct, and FieldInfo.SetValue changes that box, which
            // is the object added to the list, so the values stay set.
            var setting = Activator.CreateInstance(preset);
            Set(setting, "DirectionalIntensity", intensity);
            Set(setting, "SkyColor", sky);
            Set(setting, "EquatorColor", equator);
            presets.Add(setting);
        }
        // The name must match TimeHandler's field exactly, or GetField returns null and Set throws
        // NullReferenceException.
        Set(timeHandler, "LisghtSetting", presets);

        var manager = Make("Manager").AddComponent<Manager>();
        // The AR scene's Manager gets an empty list, so it has nothing to show.
        manager.ObjectsToShow = new List<GameObject>();
        manager.Socials = Make("Socials");

        // The boat is tagged Player and starts at (0, 0, 5), the point the movement tests count
        // from.
        var boat = Make("Boat", "Player");
        boat.transform.position = new Vector3(0, 0, 5);
        boat.AddComponent<moveObject>();
        var placement = boat.AddComponent<boatPlacementHandler>();
        boat.AddComponent<LeanTwistRotateAxis>();
        boat.AddComponent<LeanDragTranslate>();
        // Each pair is a boatPlacementHandler field and a button object; the Image on each button
        // is what the speed test reads for its marking colour.
        foreach (var (field, name) in new[] { ("zero_one", "Speed0_1"), ("one", "Speed1"), ("two", "Speed2"), ("four", "Speed4") })
        {
            var button = Make(name);
            button.AddComponent<Image>();
            Set(placement, field, button.AddComponent<Button>());
        }
        Set(placement, "commandButton", Make("Commands"));
        Make("Controls").AddComponent<autre>();
        Set(Make("Share").AddComponent<shareButton>(), "blink", Make("Blink", active: false));

        // The sphere starts inactive; the pose tests activate it or expect HandlePose to show it.
        var sphere = Make("Sphere", active: false).AddComponent<spherePose>();
        foreach (var (field, name) in new[] { ("Position", "PositionText"), ("Rotation", "RotationText"), ("Scale", "ScaleText"), ("Distance", "DistanceText") })
            Set(sphere, field, Make(name).AddComponent<Text>());
        foreach (var (field, name) in new[] { ("positionXInput", "PosX"), ("positionYInput", "PosY"), ("positionZInput", "PosZ"),
            ("rotationXInput", "RotX"), ("rotationYInput", "RotY"), ("rotationZInput", "RotZ"), ("scaleInput", "ScaleInput") })
            Set(sphere, field, Make(name).AddComponent<InputField>());
        Set(sphere, "trackers", Make("Trackers"));
        Set(sphere, "instruction", Make("Instruction"));
        Set(sphere, "notification", Make("Notification", active: false));

        // The tests expect the sphere to take this position, rotation and scale after HandlePose
        // with ImageTarget.
        var imageTarget = Make("ImageTarget").AddComponent<ImageTargetInfos>();
        imageTarget.Position = new Vector3(0.5f, -0.2f, 3);
        imageTarget.Rotation = new Vector3(0, 45, 0);
        imageTarget.Scale = new Vector3(0.05f, 0.05f, 0.05f);

        var url = Make("UrlText");
        // openUrl's text is a Text component on its own object.
        Set(url.AddComponent<openUrl>(), "myText", url.AddComponent<Text>());
    }
}
