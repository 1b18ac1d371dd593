/*
 * Loads the saved launcher record into Version_Launcher and New_Launcher at startup, or creates it
 * when missing, and then hands control to RMLauncher.AfterStart.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class Player : MonoBehaviour
{

    RMLauncher _launcher;
    public GameObject Target;
    public string Version_Launcher;
    public bool New_Launcher;

    // Start is called before the first frame update
    void Start()
    {
        _launcher = Target.GetComponent<RMLauncher>();

        // When the file is missing, the default values, a null version and a false flag, are saved
        // as the first record.
        if (!File.Exists(_launcher.Launcher_Path + "/VelraRix/rzz/player.rzz"))
        {
            System.IO.Directory.CreateDirectory(_launcher.Launcher_Path + "/VelraRix/rzz");
            SavePlayer();
        } else
        {
            LoadPlayer();
        }

        _launcher.AfterStart();
    }

    public void SavePlayer()
    {
        SaveSystem.SavePlayer(this);
    }

    public void LoadPlayer()
    {
        PlayerData data = SaveSystem.LoadPlayer();

        Version_Launcher = data.Version_Launcher;
        New_Launcher = data.New_Launcher;
    }
}
