/*
 * Each test runs the built launcher as its own process, types button method names on standard
 * input and checks the printed status lines, the saved player file and the install folders. xUnit
 * makes a new instance per test, so each gets a fresh random temp folder as its working folder.
 * Tests that need downloads start a local server script on port 8000 first and stop it afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// Runs RMLauncher.exe as a user does: in a new empty folder, typing button names, with the download site's stand-in where the job needs it.
public class LauncherTests
{
    /// <summary>
    /// Four levels up from the test output folder is taken as the root holding the launcher build
    /// and the server script.
    /// </summary>
    static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
    readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
    /// <summary>
    /// Where the launcher's full path of "C:/Users/Public" resolves when the working folder is this
    /// one.
    /// </summary>
    string VelraRix => folder + "/C:/Users/Public/VelraRix/";

    string Launch(string buttons)
    {
        Process launcher = Process.Start(new ProcessStartInfo("mono", Root + "/example/bin/Debug/net48/RMLauncher.exe") { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
        // Closing input ends the launcher's read loop after the last button, so ReadToEnd returns
        // instead of blocking.
        launcher.StandardInput.Write(buttons);
        launcher.StandardInput.Close();
        string output = launcher.StandardOutput.ReadToEnd();
        launcher.WaitForExit();
        Assert.Equal(0, launcher.ExitCode);
        return output;
    }

    string LaunchWithSite(string buttons)
    {
        Process site = Process.Start(new ProcessStartInfo("bash", Root + "/stubs/server.sh 1.1") { UseShellExecute = false });
        try
        {
            // Polls up to 100 times, 100 ms apart; if the site never answers, the launch still
            // goes ahead.
            for (int i = 0; i < 100 && !SiteAnswers(); i++) Thread.Sleep(100);
            return Launch(buttons);
        }
        finally
        {
            // Runs even when Launch's assertion throws, so port 8000 is free for the next test.
            site.Kill();
            site.WaitForExit();
        }
    }

    static bool SiteAnswers()
    {
        try
        {
            new TcpClient("127.0.0.1", 8000).Close();
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    void AssertPlayerFile(string version)
    {
        string player = File.ReadAllText(VelraRix + "rzz/player.rzz");
        Assert.Contains("\"Version_Launcher\":\"" + version + "\"", player);
        Assert.Contains("\"New_Launcher\":false", player);
    }

    [Fact]
    public void FirstStartSavesThePlayerAndShowsTheNewVersionMessage()
    {
        Assert.Equal("Version 1.0 | Current Version | \nNew version message: shown | Games button: hidden\n", LaunchWithSite(""));
        AssertPlayerFile("1.0");
        Assert.Empty(Directory.GetFiles(VelraRix + "RMLauncher", "LauncherVersion.*", SearchOption.AllDirectories));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DownloadNewVersionInstallsTheUpdateAndStartsIt(bool installedByAnEarlierUpdate)
    {
        if (installedByAnEarlierUpdate)
        {
            // An empty exe stands for an earlier install; the nonzero length check below shows the
            // update overwrote it.
            Directory.CreateDirectory(VelraRix + "RMLauncher/VelraRix-Test");
            File.WriteAllText(VelraRix + "RMLauncher/VelraRix-Test/RMLauncher.exe", "");
        }
        string output = LaunchWithSite("DownloadNewVersion\n");
        Assert.EndsWith("Version 1.1 | Current Version | \nNew version message: hidden | Games button: shown\n", output);
        AssertPlayerFile("1.1");
        Assert.NotEqual(0, new FileInfo(VelraRix + "RMLauncher/VelraRix-Test/RMLauncher.exe").Length);
        Assert.Empty(Directory.GetFileSystemEntries(VelraRix + "temp"));
    }

    [Fact]
    public void UnreachableSiteShowsNeitherTheMessageNorTheGamesButton()
    {
        // No server is started, so the version check gets a connection error.
        Assert.Equal("Version 1.0 | Current Version | \nNew version message: hidden | Games button: hidden\n", Launch(""));
    }

    [Fact]
    public void LinkButtonsPrintTheirAddresses()
    {
        string output = Launch("WebSite\nNews1\nNews2\nFacebook\nDiscord\nYoutube\n");
        string[] expected = { "https://example.com/", "https://example.com/news/1", "https://example.com/news/2", "https://www.facebook.com/", "https://discord.com/", "https://www.youtube.com/" };
        // Each link button prints its address on its own line, so the https lines must match the
        // button order.
        Assert.Equal(expected, output.Split('\n').Where(line => line.StartsWith("https://")));
    }
}
