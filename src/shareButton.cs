/*
 * Captures the screen as a PNG. It then either saves the image to the device gallery or writes it
 * to a temporary file and hands it to the native share sheet, optionally limited to one app. Each
 * public method starts a coroutine that waits for the frame to finish rendering, reads the pixels
 * and stores the image. The coroutine then shows the blink object for 0.05 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class shareButton : MonoBehaviour
{
    public void Share()
    {
        StartCoroutine(TakeScreenshotAndShare());
    }

    public void ShareInstagram()
    {
        StartCoroutine(TakeScreenshotAndShareInstagram());
    }

    public void shareFacebook()
    {
        StartCoroutine(TakeScreenshotAndShareFacebook());
    }

    public void shareTwitter()
    {
        StartCoroutine(TakeScreenshotAndShareTwitter());
    }

    public void SaveToGallery()
    {
        StartCoroutine(TakeScreenShot());
    }

    private IEnumerator TakeScreenshotAndShare()
    {
        // Reading pixels before the end of the frame would capture an image that is not fully
        // rendered.
        yield return new WaitForEndOfFrame();

        // The texture matches the screen size, so ReadPixels copies the whole screen into it at
        // origin (0,0); RGB24 keeps no alpha.
        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        // Every share coroutine writes the same file name, so each capture overwrites the previous
        // one.
        string filePath = Path.Combine(Application.temporaryCachePath, "shared img.png");
        File.WriteAllBytes(filePath, ss.EncodeToPNG());

        // To avoid memory leaks
        Destroy(ss);
        // The flash starts only after the pixels were read, so it never appears in the image.
        yield return new WaitForEndOfFrame();
        blink.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        blink.SetActive(false);

        // The callback only logs the share result and the chosen app.
        new NativeShare().AddFile(filePath)
                    .SetSubject("Bateau sur le fleuve").SetText("Hello world!").SetUrl("https://github.com/yasirkula/UnityNativeShare")
                    .SetCallback((result, shareTarget) => Debug.Log("Share result: " + result + ", selected app: " + shareTarget))
                    .Share();



    }
    /// <summary>
    /// Object shown for a moment after each capture as feedback.
    /// </summary>
    [SerializeField] private GameObject blink;
    /// <summary>
    /// Counts saves per component instance, producing bateau_0.png, bateau_1.png and so on; it
    /// starts again at 0 whenever the instance is recreated.
    /// </summary>
    int bateau_counter = 0;
    IEnumerator TakeScreenShot()
    {
        yield return new WaitForEndOfFrame();
        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

        ss.Apply();
        // The PNG bytes are encoded before the texture is destroyed below, so the gallery save
        // works from its own buffer.
        byte[] _bytes = ss.EncodeToPNG();
        string counter = bateau_counter.ToString();
        string _photoName = "bateau_" + counter + ".png";
        // Saves into an album named Bateau album under the counter-based file name.
        NativeGallery.SaveImageToGallery(_bytes,"Bateau album" ,  _photoName); 
        bateau_counter++;

        // To avoid memory leaks
        Destroy(ss);
        yield return new WaitForEndOfFrame();
        blink.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        blink.SetActive(false);
    }

    private IEnumerator TakeScreenshotAndShareInstagram()
    {
        yield return new WaitForEndOfFrame();

        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        string filePath = Path.Combine(Application.temporaryCachePath, "shared img.png");
        File.WriteAllBytes(filePath, ss.EncodeToPNG());

        // To avoid memory leaks
        Destroy(ss);
        yield return new WaitForEndOfFrame();
        blink.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        blink.SetActive(false);
        // If the target app is not installed, the image is still written and the flash still
        // shown, but no share sheet opens.
        if(NativeShare.TargetExists("com.instagram.android") == true)
        {
            new NativeShare().AddFile(filePath)
            .AddTarget("com.instagram.android")
            .SetSubject("Bateau sur le fleuve").SetText("Hello world!")
            .Share();   
        }
        
    }

        private IEnumerator TakeScreenshotAndShareTwitter()
    {
        yield return new WaitForEndOfFrame();

        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        string filePath = Path.Combine(Application.temporaryCachePath, "shared img.png");
        File.WriteAllBytes(filePath, ss.EncodeToPNG());

        // To avoid memory leaks
        Destroy(ss);
        yield return new WaitForEndOfFrame();
        blink.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        blink.SetActive(false);
        if (NativeShare.TargetExists("com.twitter.android") == true)
        {
            new NativeShare().AddFile(filePath)
            .AddTarget("com.twitter.android")
            .SetSubject("Bateau sur le fleuve").SetText("Hello world!")
            .Share();   
        }
    }

    private IEnumerator TakeScreenshotAndShareFacebook()
    {
        yield return new WaitForEndOfFrame();

        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();

        string filePath = Path.Combine(Application.temporaryCachePath, "shared img.png");
        File.WriteAllBytes(filePath, ss.EncodeToPNG());

        // To avoid memory leaks
        Destroy(ss);
        yield return new WaitForEndOfFrame();
        blink.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        blink.SetActive(false);
        if (NativeShare.TargetExists("com.facebook.katana") == true)
        {
            // Sharing depends only on the first package being present; the second package is added
            // as a further target.
            new NativeShare().AddFile(filePath)
            .AddTarget("com.facebook.katana")
            .AddTarget("com.facebook.lite")
            .SetSubject("Bateau sur le fleuve").SetText("Hello world!")
            .Share();
        }
    }
}
