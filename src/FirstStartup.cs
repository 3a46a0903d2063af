/*
 * Initializes the native WaterdeepLib at Awake, pointing it at a Lua folder under the persistent
 * data path and passing the device's processor count. It then registers WaterdeepGame.OnSaveData
 * as the save callback and sets the game options listener to null.
 */
using System.IO;
using UnityEngine;

public class FirstStartup : MonoBehaviour {
    private void Awake() {
        Debug.Log("Initializing WaterdeepLib...");
        string dataPath = Path.Combine(Application.persistentDataPath, "Lua");
        Debug.Log("        dataPath = " + dataPath);
        Debug.Log("        SystemInfo.processorCount = " + SystemInfo.processorCount);
        Debug.Log("    WaterdeepLib.Initialize:");
        WaterdeepLib.Initialize(dataPath, SystemInfo.processorCount);
        Debug.Log("    WaterdeepLib.SetSaveDataFunc:");
        WaterdeepLib.SetSaveDataFunc(WaterdeepGame.OnSaveData);
        Debug.Log("    TwilightLib.SetGameOptionsListener:");
        WaterdeepLib.SetGameOptionsListener(null);
        Debug.Log("WaterdeepLib");
    }
}
