/*
 * Checks the remote launcher version and lets the user install a newer build by downloading,
 * unpacking and restarting into it. AfterStart starts the version download, and ReadTextFile then
 * shows either New_Versione_Mex or Button_Games. An update runs in two processes.
 * DownloadNewLauncherVersion unpacks into temp, saves New_Launcher as true and quits. A launcher
 * that starts with that flag runs CopyDirectory, which unpacks again into RMLauncher, clears the
 * flag and quits. The remaining public methods open configured links.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine.Networking;
using System.IO.Compression;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class RMLauncher : MonoBehaviour
{
    [Header("Extra")]
    public GameObject Target;
    Player _player;
    public GameObject Button_Games;
    public Text Test;

    [Header("Launcher")]
    public string Launcher_Path;
    public string Download_Launch_Version;
    public Text Launcher_Version;
    /// <summary>
    /// Last line read from the version file. DownloadNewLauncherVersion stores it as the installed
    /// version, so it only holds a value after ReadTextFile has run.
    /// </summary>
    string inp_ln;
    public string Download_new_Launcher;
    public Slider Patcher;
    UnityWebRequest New_Download;
    public Text Kb;
    public GameObject New_Versione_Mex;

    [Header("Extra Link")]
    public string Web_Site;
    public string News_1;
    public string News_2;
    public string Social_1;
    public string Social_2;
    public string Social_3;

    // Awake is called before any Start, so _player is set when the Player's Start calls AfterStart
    void Awake()
    {
        Kb.text = "Current Version";
        Screen.SetResolution(1920, 1080, false);
        _player = Target.GetComponent<Player>();
    }

    /// <summary>
    /// Player.Start calls this once the saved record is loaded or created, so the label and the
    /// New_Launcher check see the stored values.
    /// </summary>
    public void AfterStart()
    {
        Launcher_Version.text = _player.Version_Launcher;

        // A true flag means an earlier process unpacked the update into temp and started it; this
        // process now installs it into the RMLauncher folder.
        if (_player.New_Launcher == true)
        {
            Test.text = "Fin qui ha scaricato tutto";
            StartCoroutine(CopyDirectory());
        }
        else if (Directory.Exists(Launcher_Path + "/VelraRix/temp") == true)
        {
            // Otherwise, leftovers of a finished update in temp are removed, so a later extraction
            // into temp does not meet existing files.
            System.IO.File.Delete(Launcher_Path + "/VelraRix/temp/Launcher.zip");
            if (Directory.Exists(Launcher_Path + "/VelraRix/temp/VelraRix-Test"))
            {
                System.IO.Directory.Delete(Launcher_Path + "/VelraRix/temp/VelraRix-Test", true);
            }
        }

        StartCoroutine(DownloadLauncherVersion());
    }

    /// <summary>
    /// On a failed request nothing further happens, so neither the update message nor the games
    /// button is shown.
    /// </summary>
    IEnumerator DownloadLauncherVersion()
    {
        UnityWebRequest request = new UnityWebRequest(Download_Launch_Version, UnityWebRequest.kHttpVerbGET);
        request.downloadHandler = new DownloadHandlerFile(Launcher_Path + "/VelraRix/RMLauncher/LauncherVersion.zip");

        yield return request.SendWebRequest();
        if (request.result == UnityWebRequest.Result.Success)
        {
            // ExtractToDirectory throws if a target file already exists, which is why
            // DeleteCheckVersion removes the text file and the archive afterwards.
            ZipFile.ExtractToDirectory(Launcher_Path + "/VelraRix/RMLauncher/LauncherVersion.zip", Launcher_Path + "/VelraRix/RMLauncher");
            ReadTextFile(Launcher_Path + "/VelraRix/RMLauncher/VelraRix-main/LauncherVersion.txt");
        }
    }

    void ReadTextFile(string _path)
    {
        StreamReader inp_stm = new StreamReader(_path);

        while (!inp_stm.EndOfStream)
        {
            inp_ln = inp_stm.ReadLine();

        }
        inp_stm.Close();

        // Any difference, older or newer, shows the update message. For example, saved 1.0 and
        // remote 1.1 shows it and leaves Button_Games hidden.
        if (_player.Version_Launcher != inp_ln) {
            New_Versione_Mex.SetActive(true);
        }
        else
        {
            _player.Version_Launcher = inp_ln;
            Launcher_Version.text = _player.Version_Launcher;
            Button_Games.SetActive(true);
        }

        StartCoroutine(DeleteCheckVersion());
    }

    /// <summary>
    /// Deletes the text file and the archive a tenth of a second later; the extracted VelraRix-main
    /// folder is left in place.
    /// </summary>
    IEnumerator DeleteCheckVersion()
    {
        yield return new WaitForSeconds(0.1f);
        System.IO.File.Delete(Launcher_Path + "/VelraRix/RMLauncher/VelraRix-main/LauncherVersion.txt");
        System.IO.File.Delete(Launcher_Path + "/VelraRix/RMLauncher/LauncherVersion.zip");
    }

    public void DownloadNewVersion()
    {
        StartCoroutine(DownloadNewLauncherVersion());
    }

    /// <summary>
    /// After a successful download this unpacks the archive and the two archives nested in it. It
    /// then records the new version and flag, starts the unpacked RMLauncher.exe with the runas
    /// verb, saves and quits.
    /// </summary>
    IEnumerator DownloadNewLauncherVersion()
    {
        if (!File.Exists(Launcher_Path + "/VelraRix/temp"))
        {
            System.IO.Directory.CreateDirectory(Launcher_Path + "/VelraRix/temp");
        }
        UnityWebRequest request = new UnityWebRequest(Download_new_Launcher, UnityWebRequest.kHttpVerbGET);
        request.downloadHandler = new DownloadHandlerFile(Launcher_Path + "/VelraRix/temp/Launcher.zip");
        New_Download = request;

        yield return request.SendWebRequest();
        if (New_Download.result == UnityWebRequest.Result.Success)
        {
            ZipFile.ExtractToDirectory(Launcher_Path + "/VelraRix/temp/Launcher.zip", Launcher_Path + "/VelraRix/temp");
            ZipFile.ExtractToDirectory(Launcher_Path + "/VelraRix/temp/VelraRix-Test/UnityDll.zip", Launcher_Path + "/VelraRix/temp/VelraRix-Test");
            ZipFile.ExtractToDirectory(Launcher_Path + "/VelraRix/temp/VelraRix-Test/RMLauncher_Data/sharedassets0.assets.resS.zip", Launcher_Path + "/VelraRix/temp/VelraRix-Test/RMLauncher_Data");
            // These values are saved below, so a launcher starting from that record finds
            // New_Launcher true and runs CopyDirectory.
            _player.New_Launcher = true;
            _player.Version_Launcher = inp_ln;

            ProcessStartInfo processInfo = new ProcessStartInfo();
            processInfo.FileName = Launcher_Path + "/VelraRix/temp/VelraRix-Test/RMLauncher.exe";
            processInfo.Arguments = "/c \"" + processInfo.FileName + "\"";
            processInfo.Verb = "runas";
            processInfo.UseShellExecute = true;
            Process.Start(processInfo);
            _player.SavePlayer();

            yield return new WaitForSeconds(0.1f);
            Application.Quit();


        }
    }


    /// <summary>
    /// Second stage of an update: downloads the same archive into the RMLauncher folder, replaces
    /// VelraRix-Test there, starts that copy and saves New_Launcher as false before quitting.
    /// </summary>
    IEnumerator CopyDirectory()
    {
        if (!File.Exists(Launcher_Path + "/VelraRix/RMLauncher"))
        {
            System.IO.Directory.CreateDirectory(Launcher_Path + "/VelraRix/RMLauncher");
        }
        UnityWebRequest request = new UnityWebRequest(Download_new_Launcher, UnityWebRequest.kHttpVerbGET);
        request.downloadHandler = new DownloadHandlerFile(Launcher_Path + "/VelraRix/RMLauncher/Launcher.zip");
        New_Download = request;

        yield return request.SendWebRequest();
        if (New_Download.result == UnityWebRequest.Result.Success)
        {
           // Removing the old VelraRix-Test folder first keeps ExtractToDirectory from failing on
           // files that already exist.
           if (Directory.Exists(Launcher_Path + "/VelraRix/RMLauncher/VelraRix-Test"))
           {
               System.IO.Directory.Delete(Launcher_Path + "/VelraRix/RMLauncher/VelraRix-Test", true);
           }
           ZipFile.ExtractToDirectory(Launcher_Path + "/VelraRix/RMLauncher/Launcher.zip", Launcher_Path + "/VelraRix/RMLauncher");
           ZipFile.ExtractToDirectory(Launcher_Path + "/VelraRix/RMLauncher/VelraRix-Test/UnityDll.zip", Launcher_Path + "/VelraRix/RMLauncher/VelraRix-Test");
           ZipFile.ExtractToDirectory(Launcher_Path + "/VelraRix/RMLauncher/VelraRix-Test/RMLauncher_Data/sharedassets0.assets.resS.zip", Launcher_Path + "/VelraRix/RMLauncher/VelraRix-Test/RMLauncher_Data");
           Kb.text = "Current Version";

            ProcessStartInfo processInfo = new ProcessStartInfo();
            processInfo.FileName = Launcher_Path + "/VelraRix/RMLauncher/VelraRix-Test/RMLauncher.exe";
            processInfo.Arguments = "/c \"" + processInfo.FileName + "\"";
            processInfo.Verb = "runas";
            processInfo.UseShellExecute = true;


            yield return new WaitForSeconds(0.1f);
            Process.Start(processInfo);
            // Clearing the flag stops the next start from installing again; that start instead
            // removes the temp leftovers in AfterStart.
            _player.New_Launcher = false;
            _player.SavePlayer();

            yield return new WaitForSeconds(0.1f);
            Application.Quit();


        }
    }

    /// <summary>
    /// Each of these opens its matching configured link through Application.OpenURL.
    /// </summary>
    public void WebSite()
    {
        Application.OpenURL(Web_Site);
    }

    public void News1()
    {
        Application.OpenURL(News_1);
    }

    public void News2()
    {
        Application.OpenURL(News_2);
    }

    public void Facebook()
    {
        Application.OpenURL(Social_1);
    }

    public void Discord()
    {
        Application.OpenURL(Social_2);
    }

    public void Youtube()
    {
        Application.OpenURL(Social_3);
    }


}
