// Runs the game from its start (the host with GameScene) in a process of its own, with typed
// commands, and gives back what it printed. Each run has its own saved-preferences folder unless
// one is handed in, so a later run can read what an earlier one saved, and the same date, outside the
// special events, unless one is handed in; the data folder is the shipped Assets unless one is handed in.
using System;
using System.Diagnostics;
using System.IO;

static class GameRun
{
    public static string Root
    {
        get
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.csproj")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }

    public static string NewSaveFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Play(string commands, string saveFolder = null, string date = "2026-12-18", string dataFolder = null)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + (dataFolder == null ? "" : " " + dataFolder))
        {
            WorkingDirectory = Root,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.Environment["GAME_PERSISTENT_DATA"] = saveFolder ?? NewSaveFolder();
        info.Environment["GAME_DATE"] = date;
        using (Process p = Process.Start(info))
        {
            p.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
            p.StandardInput.Close();
            var err = p.StandardError.ReadToEndAsync();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output + err.Result;
        }
    }
}
