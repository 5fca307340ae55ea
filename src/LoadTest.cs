/*
 * Offers four Inspector context-menu commands that load the same prefab bundle from the writable
 * bundle path. Two load straight from the file and two read its bytes into memory first, each pair
 * with one synchronous and one asynchronous variant.
 */
using UnityEngine;

public class LoadTest : MonoBehaviour {

    [ContextMenu("LoadFromFile")]
    void LoadFromFile()
    {
        AssetBundle.LoadFromFile(AB.AbUtility.abWritablePath + "assets.bundle.prefabs.ui.canvas_video.prefab.ab");
    }

    [ContextMenu("LoadFromFileAsync")]
    void LoadFromFileAsync()
    {
        AssetBundle.LoadFromFileAsync(AB.AbUtility.abWritablePath + "assets.bundle.prefabs.ui.canvas_video.prefab.ab");
    }

    [ContextMenu("LoadFromMemory")]
    void LoadFromMemory()
    {
        // The memory variants read the whole file into a byte array and hand that array to Unity.
        byte[] buffer = CFileManager.ReadFile(AB.AbUtility.abWritablePath + "assets.bundle.prefabs.ui.canvas_video.prefab.ab");
        AssetBundle.LoadFromMemory(buffer);
    }

    [ContextMenu("LoadFromMemoryAsync")]
    void LoadFromMemoryAsync()
    {
        byte[] buffer = CFileManager.ReadFile(AB.AbUtility.abWritablePath + "assets.bundle.prefabs.ui.canvas_video.prefab.ab");
        AssetBundle.LoadFromMemoryAsync(buffer);
    }
}
