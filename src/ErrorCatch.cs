/*
 * Collects error and exception log messages into a buffer and, once per frame, appends it to
 * log.txt under the persistent data path. Text not yet written is mirrored in PlayerPrefs so it
 * survives an exit before the next flush.
 */
using System.IO;
using UnityEngine;

public class ErrorCatch : MonoBehaviour
{
    private string str;
    private readonly object strLock = new object();
    private System.Threading.Thread mainThread;

    private string path
    {
        get
        {
            return Application.persistentDataPath + "/log.txt";
        }
    }

    void Start()
    {
        if (!File.Exists(path))
        {
            //创建写入流
            StreamWriter writer = File.CreateText(path);
            //立马释放资源
            writer.Close();
            str = string.Empty;
        }
        // Restores text cached by an earlier run that had not reached the file yet; the next
        // Update writes it out.
        str = PlayerPrefs.GetString(Application.productName + "_cache");
        mainThread = System.Threading.Thread.CurrentThread;
        Application.logMessageReceivedThreaded += (condition, stackTrace, ltype) =>
         {
             // Only errors and exceptions are kept. Other log types are dropped. Messages may come
             // from any thread, and PlayerPrefs works on the main thread only.
             if (ltype == LogType.Exception || ltype == LogType.Error)
             {
                 lock (strLock)
                 {
                     str += condition + "\n" + stackTrace;
                     if (System.Threading.Thread.CurrentThread == mainThread)
                         PlayerPrefs.SetString(Application.productName + "_cache", str);
                 }
             }
         };
    }


    void Update()
    {
        lock (strLock)
        {
            if (!string.IsNullOrEmpty(str))
            {
                // Writing and clearing under the lock means a message added from another thread
                // cannot slip in between the append and the reset and be lost.
                File.AppendAllText(path, str);
                str = string.Empty;
                PlayerPrefs.SetString(Application.productName + "_cache", string.Empty);
            }
        }
    }
}
