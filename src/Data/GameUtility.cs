/*
 * Small helpers: the app's writable folder with a trailing slash, a camera snapshot into a new
 * Texture2D, and reading a whole file as bytes.
 */
using System.IO;
using UnityEngine;

public static class GameUtility
{
    public static string WritablePath { get { return Application.persistentDataPath + "/"; } }

    // The camera renders into a texture of the given size, which is read back into a Texture2D.
    public static Texture2D Snapshoot(Camera camera, int width, int height)
    {
        RenderTexture rt = new RenderTexture(width, height, 24);
        // The camera's target and the active render texture are saved here and restored after the
        // read, so the snapshot leaves rendering as it found it.
        RenderTexture lastTarget = camera.targetTexture;
        RenderTexture lastActive = RenderTexture.active;
        camera.targetTexture = rt;
        camera.Render();
        RenderTexture.active = rt;
        Texture2D texture = new Texture2D(width, height);
        // ReadPixels copies from RenderTexture.active, which is why rt is made active first.
        texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        texture.Apply();
        camera.targetTexture = lastTarget;
        RenderTexture.active = lastActive;
        Object.Destroy(rt);
        return texture;
    }
}

public static class CFileManager
{
    public static byte[] ReadFile(string path)
    {
        return File.ReadAllBytes(path);
    }
}
