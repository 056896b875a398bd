/*
 * Runs the example host as a child process with a fresh temporary data folder, optional seeded
 * preferences and extra environment variables. A background thread copies the host's output into a
 * shared buffer. Answer waits until that buffer ends with the "> " prompt and returns only the
 * text printed since the previous answer. The constructor consumes the startup text, so each Send
 * returns just its own command's answer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

// The tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One phone: the example host started in its own process with its own saved data, fed typed
/// commands. Each command's answer is what the host printed before its next prompt.
/// </summary>
public sealed class GameHost : IDisposable
{
    readonly Process process;
    readonly StringBuilder output = new StringBuilder();
    int read;
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "archers-test-" + Guid.NewGuid().ToString("N"));

    public GameHost(string scene = null, (string name, string value)[] settings = null, params (string key, string type, string value)[] prefs)
    {
        Directory.CreateDirectory(DataPath);
        // Each pref becomes a tab-separated "type key value" line in PlayerPrefs.txt, in the order
        // given.
        foreach (var (key, type, value) in prefs)
            File.AppendAllText(Path.Combine(DataPath, "PlayerPrefs.txt"), type + "\t" + key + "\t" + value + "\n");
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + (scene == null ? "" : " " + scene))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        info.Environment["UNITY_PERSISTENT_DATA_PATH"] = DataPath;
        // Settings are applied after the data-path variable, so a setting with that name would
        // override it.
        foreach (var (name, value) in settings ?? new (string, string)[0]) info.Environment[name] = value;
        process = Process.Start(info);
        // Reading one character at a time lets the prompt, which has no line end, reach the
        // buffer.
        new Thread(() =>
        {
            int c;
            while ((c = process.StandardOutput.Read()) >= 0) lock (output) output.Append((char)c);
        }) { IsBackground = true }.Start();
        Answer();
    }

    public string Log { get { lock (output) return output.ToString(); } }

    public string Send(string command)
    {
        process.StandardInput.WriteLine(command);
        return Answer();
    }

    /// <summary>Lets time pass until the command's answer holds the expected text (the network is real).</summary>
    public string Until(string command, string expected, string step = "wait 0.04")
    {
        string answer = "";
        // At most 500 rounds: with the default step that is about 20 seconds of scene time and at
        // least 5 seconds of real sleep.
        for (int i = 0; i < 500 && !answer.Contains(expected); i++)
        {
            Thread.Sleep(10);
            Send(step);
            answer = Send(command);
        }
        return answer;
    }

    /// <summary>How far the scene's time moves during the command.</summary>
    public float TimeMovedBy(string command)
    {
        // Parses the number after "time: " in the show answer; for 1.5 before and 2 after, the
        // method returns 0.5.
        float Time() => float.Parse(Send("show").Split("time: ")[1].Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
        float before = Time();
        Send(command);
        return Time() - before;
    }

    string Answer()
    {
        var until = DateTime.Now.AddSeconds(60);
        while (DateTime.Now < until && !process.HasExited)
        {
            // Needs at least two new characters, so the previous answer's prompt is not matched
            // again; for new output "ok\n> " it returns "ok\n".
            lock (output)
                if (output.Length > read + 1 && output.ToString(output.Length - 2, 2) == "> ")
                {
                    var answer = output.ToString(read, output.Length - 2 - read);
                    read = output.Length;
                    return answer;
                }
            Thread.Sleep(2);
        }
        // On timeout or exit it returns whatever is left without moving read.
        lock (output) return output.ToString(read, output.Length - read);
    }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill();
        process.WaitForExit();
        Directory.Delete(DataPath, true);
    }
}
