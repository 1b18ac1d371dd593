// The start: does the Unity player's part for the launcher's scene, and no more.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        GameObject launcherObject = new GameObject();
        GameObject playerObject = new GameObject();
        RMLauncher launcher = launcherObject.AddComponent<RMLauncher>();
        Player player = playerObject.AddComponent<Player>();
        launcher.Target = playerObject;
        player.Target = launcherObject;
        launcher.Test = new Text();
        launcher.Kb = new Text();
        launcher.Launcher_Version = new Text();
        launcher.Button_Games = new GameObject();
        launcher.Button_Games.SetActive(false);
        launcher.New_Versione_Mex = new GameObject();
        launcher.New_Versione_Mex.SetActive(false);

        // The inspector's values; SaveSystem writes under C:/Users/Public, here the folder C: under the working folder.
        launcher.Launcher_Path = Path.GetFullPath("C:/Users/Public");
        launcher.Download_Launch_Version = "http://localhost:8000/LauncherVersion.zip";
        launcher.Download_new_Launcher = "http://localhost:8000/Launcher.zip";
        launcher.Web_Site = "https://example.com/";
        launcher.News_1 = "https://example.com/news/1";
        launcher.News_2 = "https://example.com/news/2";
        launcher.Social_1 = "https://www.facebook.com/";
        launcher.Social_2 = "https://discord.com/";
        launcher.Social_3 = "https://www.youtube.com/";
        player.Version_Launcher = "1.0";

        // As the engine does: Awake on each object, then Start; it fixes no order between objects, here the player's Start comes first.
        launcherObject.SendMessage("Awake");
        playerObject.SendMessage("Awake");
        playerObject.SendMessage("Start");
        launcherObject.SendMessage("Start");
        Show(launcher);

        // Each line is the name of the method that a button's OnClick calls.
        string button;
        while ((button = Console.ReadLine()) != null)
        {
            launcherObject.SendMessage(button);
            Show(launcher);
        }
    }

    static void Show(RMLauncher launcher)
    {
        Console.WriteLine("Version " + launcher.Launcher_Version.text + " | " + launcher.Kb.text + " | " + launcher.Test.text);
        Console.WriteLine("New version message: " + Shown(launcher.New_Versione_Mex) + " | Games button: " + Shown(launcher.Button_Games));
    }

    static string Shown(GameObject gameObject)
    {
        return gameObject.activeSelf ? "shown" : "hidden";
    }
}
