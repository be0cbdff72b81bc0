/*
 * Tests the example's scenes through the same text commands the program reads, with the console
 * captured so printed lines can be checked. The constructor sends console output to a writer,
 * fixes the culture and registers the scenes. Load then loads a build scene and runs commands, and
 * Run returns everything printed so far. The assertions read scene state through Find and Get. The
 * engine's objects, the Vuforia singletons, Application.quitting and environment variables are all
 * static and shared, so the tests run one at a time.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Lean.Touch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of DESIGN.md (numbered), then the rules they rest on, through the example's scenes.</summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test writes to its own fresh writer.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        Console.SetOut(output);
        // Keeps number formatting and parsing the same on every machine, for example "0.000" in
        // the sphere's texts.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
    }

    string Load(int scene, params string[] lines)
    {
        SceneManager.LoadScene(scene);
        return Run(lines);
    }

    string Run(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
        // The whole output since the constructor comes back, not only the lines these commands
        // printed.
        return output.ToString();
    }

    static GameObject Find(string name) => Commands.Find(name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    /// <summary>
    /// Passes when the two points are within 0.001 units; the message shows both points.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " != " + actual);

    [Fact] // 1, and the callback gone with its Manager after a scene change
    public void PoseStatusIsLoggedOnlyByALivingManager()
    {
        // After ChangeScene 1 the Menu's Manager is destroyed and the AR scene's Manager is alive,
        // so exactly one line for the NO_POSE report shows that the old callback is gone.
        var log = Load(0, "DeviceTrackerARController ReportPoseStatus TRACKED NORMAL", "Manager ChangeScene 1",
            "DeviceTrackerARController ReportPoseStatus NO_POSE INITIALIZING");
        Assert.Contains("Status is: TRACKED, statusInfo is: NORMAL", log);
        Assert.Single(log.Split('\n'), line => line.StartsWith("Status is: NO_POSE"));
    }

    [Fact] // 2
    public void ObjectsToShowAppearAMomentAfterTheVideoStarts()
    {
        // One frame runs Start, then Play starts the video. The title is still hidden 3 frames
        // (0.05 s) later and shown after 8 frames (about 0.13 s), so the delay lies between the
        // two.
        Load(0, "frames 1", "Video Play", "frames 3");
        Assert.False(Find("Title").activeSelf);
        Run("frames 5");
        Assert.True(Find("Title").activeSelf && Find("Buttons").activeSelf);
    }

    [Fact] // 2: no video in the scene
    public void ASceneWithoutVideoRunsWithoutError() => Assert.DoesNotContain("Exception", Load(1, "frames 2"));

    [Fact] // 3
    public void ChangeSceneLoadsThatBuildScene()
    {
        Load(0, "Manager ChangeScene 1");
        Assert.NotNull(Find("Boat"));
        Assert.Null(Find("Video"));
    }

    [Fact] // 4
    public void QuitEndsTheApp()
    {
        var quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        // The handler is removed again because the event is static and would otherwise outlive
        // this test.
        Load(0, "Manager Quit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact] // 5
    public void ToogleSocialsHidesAndShowsThem()
    {
        Load(0, "Manager ToogleSocials");
        Assert.False(Find("Socials").activeSelf);
        Run("Manager ToogleSocials");
        Assert.True(Find("Socials").activeSelf);
    }

    /// <summary>
    /// Each case is one of the five presets in Scenes.AR, in the order 7 for matin, 12 for midi, 16
    /// for apres_midi, 19 for soir_debut and 2 for soir.
    /// </summary>
    [Theory] // 6: each bracket of the local hour
    [InlineData(7, 0.6f, 0.55f, 0.6f)]
    [InlineData(12, 1.2f, 1f, 0.9f)]
    [InlineData(16, 1f, 0.85f, 0.7f)]
    [InlineData(19, 0.7f, 0.4f, 0.4f)]
    [InlineData(2, 0.2f, 0.45f, 0.3f)]
    public void TheLightTakesThePresetOfTheLocalHour(int hour, float intensity, float skyBlue, float equatorBlue)
    {
        // The offset from UTC that makes the local hour equal hour, kept in -11..12. For example,
        // at 22 UTC with hour 7, (7 - 22) % 24 = -15, +24 = 9, so the offset is 9; at 2 UTC with
        // hour 19 it is 17, which becomes -7.
        var offset = ((hour - DateTime.UtcNow.Hour) % 24 + 24) % 24;
        if (offset > 12) offset -= 24;
        // Etc zone names invert the sign, so an offset of +9 is written Etc/GMT-9.
        Environment.SetEnvironmentVariable("TZ", offset == 0 ? "Etc/GMT" : offset > 0 ? "Etc/GMT-" + offset : "Etc/GMT+" + -offset);
        // Drops the cached local zone so TimeZoneInfo.Local reads the new TZ.
        TimeZoneInfo.ClearCachedData();
        Load(1, "frames 1");
        // Restored before the assertions, so a failing one does not leave the zone set for later
        // tests.
        Environment.SetEnvironmentVariable("TZ", null);
        TimeZoneInfo.ClearCachedData();
        Assert.Equal(intensity, Get<Light>("Sun").intensity);
        Assert.Equal(skyBlue, RenderSettings.ambientLight.b);
        Assert.Equal(equatorBlue, RenderSettings.ambientEquatorColor.b);
    }

    [Fact] // 7
    public void FocusIsContinuousOnceVuforiaStartsAndOnResume()
    {
        // CameraDevice.Instance is static, so the focus mode is reset first. Pause alone must
        // leave it NORMAL, while Resume and StartCamera must each set it to CONTINUOUSAUTO.
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        Load(1, "frames 1", "VuforiaARController Pause");
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_NORMAL, CameraDevice.Instance.focusMode);
        Run("VuforiaARController Resume");
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.focusMode);
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        Run("VuforiaARController StartCamera");
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.focusMode);
    }

    [Theory] // 8 and 9
    [InlineData("ARCamera")]
    [InlineData("UrlText")]
    public void HeldAtTheOriginEveryFrame(string name)
    {
        // The object is moved away and then one frame runs, after which it must be back at the
        // origin.
        Load(1, name + " position 1 2 3", "frames 1");
        Near(Vector3.zero, Find(name).transform.position);
    }

    [Fact] // 10
    public void ControlsDriveThePlayerBoat()
    {
        // 60 frames are 1 s, and the boat goes from z 5 to 6, so 1 unit per second. Then 30 frames
        // back give 5.5, and 30 frames after release leave it there.
        Load(1, "Controls pressed", "frames 60");
        Near(new Vector3(0, 0, 6), Find("Boat").transform.position);
        Run("Controls pressedBack", "frames 30", "Controls released", "frames 30");
        Near(new Vector3(0, 0, 5.5f), Find("Boat").transform.position);
    }

    [Fact] // 11
    public void TheBoatMovesAlongTheCameraLineAtItsSpeed()
    {
        // ARCamera is at the origin, so from (0, 3, 4) the line has the direction (0, 0.6, 0.8).
        // At speed 2 for 1 s the boat moves (0, 1.2, 1.6) and ends at (0, 4.2, 5.6). The leading
        // newline lets "active" match on the output's first line too.
        var log = Load(1, "Boat position 0 3 4", "Boat SetSpeed 2", "Boat MoveForward", "frames 60", "Boat SaveMarkerInfo ImageTarget", "Boat pressed");
        Near(new Vector3(0, 4.2f, 5.6f), Find("Boat").transform.position);
        Assert.Same(Find("ImageTarget").transform, Get<moveObject>("Boat").sourceInfo);
        Assert.Contains("\nactive\n", "\n" + log);
    }

    [Fact] // 11: text that is no number
    public void ASpeedThatIsNoNumberStopsTheBoat()
    {
        // A speed that is not a number must leave the boat at its start, (0, 0, 5).
        Load(1, "Boat SetSpeed fast", "Boat MoveForward", "frames 60");
        Near(new Vector3(0, 0, 5), Find("Boat").transform.position);
    }

    [Theory] // 12
    [InlineData("HandleX", 1, 0, 0)]
    [InlineData("HandleY", 0, -1, 0)]
    [InlineData("HandleZ", 0, 0, -1)]
    public void HandleTurnsTwistRotationOnAboutOneAxis(string handle, float x, float y, float z)
    {
        // Starting from (1, 1, 1) makes every component of the axis one that the handle must set.
        Load(1, "Boat LeanTwistRotateAxis.Axis 1 1 1", "Boat " + handle);
        Assert.True(Get<LeanTwistRotateAxis>("Boat").enabled);
        Assert.Equal(new Vector3(x, y, z), Get<LeanTwistRotateAxis>("Boat").Axis);
    }

    [Fact] // 13
    public void TranslateAndRotationSwitch()
    {
        Load(1);
        var drag = Get<LeanDragTranslate>("Boat");
        var twist = Get<LeanTwistRotateAxis>("Boat");
        // Start state: drag on, twist off, and the Commands panel shown.
        Assert.True(drag.enabled && !twist.enabled && Find("Commands").activeSelf);
        Run("Boat DisableTranslate", "Boat HandleX");
        Assert.False(drag.enabled || Find("Commands").activeSelf);
        Run("Boat EnableTranslate");
        Assert.True(drag.enabled && !twist.enabled && Find("Commands").activeSelf);
    }

    [Fact] // 14
    public void TheBoatScalesWhileHeld()
    {
        // Scaling up for 60 frames takes 1 to 1.25, or 0.25 per second; after StopScaling 60
        // frames change nothing, and 30 frames of ScaleDown take off 0.125.
        Load(1, "Boat ScaleUp", "frames 60", "Boat StopScaling", "frames 60");
        Near(Vector3.one * 1.25f, Find("Boat").transform.localScale);
        Run("Boat ScaleDown", "frames 30");
        Near(Vector3.one * 1.125f, Find("Boat").transform.localScale);
    }

    [Theory] // 14: the clamp at both ends, on each axis
    [InlineData("ScaleUp", "49.9", 50)]
    [InlineData("ScaleDown", "0.001", 0.0008f)]
    public void TheScaleIsClampedOnEachAxis(string command, string start, float clamped)
    {
        // 49.9 plus 0.25 is held at 50, and 0.001 minus 0.25 is held at 0.0008, on every axis.
        Load(1, $"Boat localScale {start} {start} {start}", "Boat " + command, "frames 60");
        Near(Vector3.one * clamped, Find("Boat").transform.localScale);
    }

    [Fact] // 15
    public void SpeedButtonsSetTheScalingSpeedAndMarkTheirButton()
    {
        Load(1);
        // The slowest speed button is marked green when the scene loads.
        Assert.Equal(Color.green, Get<Image>("Speed0_1").color);
        Run("Boat HandleTwo", "Boat ScaleUp", "frames 60");
        // With HandleTwo, 60 frames take the scale from 1 to 2, one unit per second.
        Near(Vector3.one * 2, Find("Boat").transform.localScale);
        Assert.Equal(new[] { Color.white, Color.white, Color.green, Color.white },
            new[] { "Speed0_1", "Speed1", "Speed2", "Speed4" }.Select(name => Get<Image>(name).color));
    }

    static readonly string sharedFile = Path.Combine(Application.temporaryCachePath, "shared img.png");

    [Fact] // 16
    public void ShareWritesTheScreenshotFlashesAndShares()
    {
        // Deleting first means the file's first byte, 0x89 from the PNG signature, shows that this
        // run wrote it.
        File.Delete(sharedFile);
        Load(1, "Share Share", "frames 2");
        Assert.True(Find("Blink").activeSelf);
        Assert.Equal(0x89, File.ReadAllBytes(sharedFile)[0]);
        // Ten more frames must hide the flash and run the share, whose callback logs the result.
        var log = Run("frames 10");
        Assert.False(Find("Blink").activeSelf);
        Assert.Contains("subject Bateau sur le fleuve, text Hello world!, url https://", log);
        Assert.Contains("Share result: Shared", log);
    }

    [Theory] // 17, and no share to an app that is not installed
    [InlineData("ShareInstagram", "com.instagram.android")]
    [InlineData("shareFacebook", "com.facebook.katana")]
    [InlineData("shareTwitter", "com.twitter.android")]
    public void ShareToAnAppOnlyWhenItIsInstalled(string method, string app)
    {
        File.Delete(sharedFile);
        // The NativeShare stub reads the installed apps from this variable; with another app
        // listed nothing is shared, but the screenshot is still written.
        Environment.SetEnvironmentVariable("INSTALLED_APPS", "other.app");
        var notInstalled = Load(1, "Share " + method, "frames 10");
        Environment.SetEnvironmentVariable("INSTALLED_APPS", app);
        var installed = Run("Share " + method, "frames 10");
        Environment.SetEnvironmentVariable("INSTALLED_APPS", null);
        Assert.DoesNotContain("Share:", notInstalled);
        Assert.True(File.Exists(sharedFile));
        Assert.Contains("targets [" + app, installed);
    }

    [Fact] // 18
    public void SaveToGalleryNumbersTheScreenshotsInTheAlbum()
    {
        // The same folder that the NativeGallery stub builds from temporaryCachePath and the album
        // name.
        var album = Path.Combine(Application.temporaryCachePath, "..", "gallery", "Bateau album");
        if (Directory.Exists(album)) Directory.Delete(album, true);
        Load(1, "Share SaveToGallery", "frames 2");
        Assert.True(Find("Blink").activeSelf);
        Run("frames 10", "Share SaveToGallery", "frames 10");
        // Two saves give two files in the album, numbered 0 and 1.
        Assert.All(new[] { "bateau_0.png", "bateau_1.png" }, name => Assert.Equal(0x89, File.ReadAllBytes(Path.Combine(album, name))[0]));
    }

    [Fact] // 19
    public void TheSphereTextsShowItsPose()
    {
        // (0, 3, 4) lies 5 units from the origin, where ARCamera stands, so DistanceText reads
        // "5"; ScaleText shows a single axis.
        Load(1, "Sphere SetActive true", "Sphere position 0 3 4", "Sphere eulerAngles 0 90 0", "Sphere localScale 2 2 2", "frames 1");
        Assert.Equal("0.000, 3.000, 4.000", Get<Text>("PositionText").text);
        Assert.Equal("0.000, 90.000, 0.000", Get<Text>("RotationText").text);
        Assert.Equal("2.000", Get<Text>("ScaleText").text);
        Assert.Equal("5", Get<Text>("DistanceText").text);
    }

    [Fact] // 20, and only the first call counts
    public void HandlePosePlacesTheSphereAheadOfTheTrackersOnce()
    {
        Load(1, "Trackers position 0 0 5", "Trackers eulerAngles 0 90 0", "Sphere HandlePose");
        Assert.True(Find("Sphere").activeSelf && !Find("Instruction").activeSelf && Find("Notification").activeSelf);
        // A yaw of 90 gives forward (1, 0, 0), so the sphere is placed 100 units ahead of (0, 0,
        // 5), at (100, 0, 5). The second call, with the trackers moved, must not move it.
        Near(new Vector3(100, 0, 5), Find("Sphere").transform.position);
        Run("Trackers position 0 0 50", "Sphere HandlePose");
        Near(new Vector3(100, 0, 5), Find("Sphere").transform.position);
    }

    [Fact] // 21
    public void HandlePoseWithAnImageTargetTakesItsPoseAMomentLater()
    {
        Load(1, "Sphere HandlePose ImageTarget");
        var sphere = Find("Sphere").transform;
        // The sphere first goes 100 units ahead of the camera at the origin, then takes the image
        // target's pose a few frames later.
        Near(new Vector3(0, 0, 100), sphere.position);
        Run("frames 10");
        var target = Get<ImageTargetInfos>("ImageTarget");
        Near(target.Position, sphere.position);
        Near(target.Rotation, sphere.eulerAngles);
        Near(target.Scale, sphere.localScale);
    }

    [Fact] // 22: comma and dot decimals
    public void HandleNewPoseTakesTheTypedPose()
    {
        // Both "1,5" and "2.5" must be read as decimals, giving 1.5 and 2.5.
        Load(1, "PosX text 1,5", "PosY text 2.5", "PosZ text -3", "RotX text 10", "RotY text 20,5", "RotZ text 0", "ScaleInput text 0,2", "Sphere HandleNewPose");
        var sphere = Find("Sphere").transform;
        Near(new Vector3(1.5f, 2.5f, -3), sphere.position);
        Near(new Vector3(10, 20.5f, 0), sphere.eulerAngles);
        Near(Vector3.one * 0.2f, sphere.localScale);
    }
}
