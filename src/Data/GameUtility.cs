using System.IO;
using UnityEngine;

public static class GameUtility
{
    public static string WritablePath { get { return Application.persistentDataPath + "/"; } }

    // The camera renders into a texture of the given size; nothing is drawn by this engine, so it stays blank.
    public static Texture2D Snapshoot(Camera camera, int width, int height)
    {
        camera.Render();
        return new Texture2D(width, height);
    }
}

public static class CFileManager
{
    public static byte[] ReadFile(string path)
    {
        return File.ReadAllBytes(path);
    }
}
