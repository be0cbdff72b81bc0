// Stand-ins for the phone's share sheet (NativeShare) and photo gallery (NativeGallery).
// The apps installed are those listed, comma-separated, in the environment variable INSTALLED_APPS;
// the gallery is a folder beside Application.temporaryCachePath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class NativeShare
{
    public enum ShareResult { Unknown, Shared, NotShared }
    public delegate void ShareResultCallback(ShareResult result, string shareTarget);

    readonly List<string> files = new List<string>(), targets = new List<string>();
    string subject, text, url;
    ShareResultCallback callback;

    public NativeShare AddFile(string filePath) { files.Add(filePath); return this; }
    public NativeShare AddTarget(string androidPackageName) { targets.Add(androidPackageName); return this; }
    public NativeShare SetSubject(string subject) { this.subject = subject; return this; }
    public NativeShare SetText(string text) { this.text = text; return this; }
    public NativeShare SetUrl(string url) { this.url = url; return this; }
    public NativeShare SetCallback(ShareResultCallback callback) { this.callback = callback; return this; }

    public void Share()
    {
        Console.WriteLine("Share: files [" + string.Join(", ", files) + "], targets [" + string.Join(", ", targets) + "], subject " + subject + ", text " + text + ", url " + url);
        // The result here depends only on whether every added file exists, and the target is the
        // first added package; the real share sheet reports what the user chose.
        callback?.Invoke(files.All(File.Exists) ? ShareResult.Shared : ShareResult.NotShared, targets.FirstOrDefault());
    }

    public static bool TargetExists(string androidPackageName) =>
        (Environment.GetEnvironmentVariable("INSTALLED_APPS") ?? "").Split(',').Contains(androidPackageName);
}

public static class NativeGallery
{
    public static void SaveImageToGallery(byte[] mediaBytes, string album, string filename)
    {
        var folder = Directory.CreateDirectory(Path.Combine(Application.temporaryCachePath, "..", "gallery", album)).FullName;
        var path = Path.Combine(folder, filename);
        File.WriteAllBytes(path, mediaBytes);
        Console.WriteLine("Saved to the gallery: " + path);
    }
}
