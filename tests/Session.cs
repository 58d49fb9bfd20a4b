/*
 * Runs Example.dll with dotnet in a new temp folder seeded with PlayerPrefs.txt and
 * android_prefs.txt, feeds it commands on standard input, and keeps stdout split into snapshots
 * and stderr as the log. Obj reads one object's block from a snapshot, Prefs reads back the saved
 * key=value lines, and Save and Data encode and decode the binary-serialized save. Play can run
 * again on the same instance, reusing the folder and whatever it saved.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Runs the example, the game's start, in a folder of its own with the commands given, and reads
/// back what each "show" printed, the log and the saved PlayerPrefs.
/// </summary>
public class Session {
  public readonly string dir;
  public string[] shows;
  public string log;

  /// <summary>
  /// Both texts are written as given, one key=value per line, so an empty string gives an empty
  /// file.
  /// </summary>
  public Session(string prefs = "", string android = "") {
    dir = Directory.CreateTempSubdirectory("game").FullName;
    File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), prefs);
    File.WriteAllText(Path.Combine(dir, "android_prefs.txt"), android);
  }

  public Session Play(string commands, bool russian = false) {
    ProcessStartInfo psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) {
      WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
    };
    psi.Environment["LANG"] = russian ? "ru_RU.UTF-8" : "en_US.UTF-8";
    using Process p = Process.Start(psi);
    // stderr is read asynchronously while stdout is read to the end, so neither full pipe can
    // stall the process.
    var error = p.StandardError.ReadToEndAsync();
    // Semicolons become newlines, giving one command per line, and closing stdin ends the input.
    p.StandardInput.Write(commands.Replace(";", "\n"));
    p.StandardInput.Close();
    string output = p.StandardOutput.ReadToEnd();
    p.WaitForExit();
    log = error.Result;
    // Every snapshot starts with a timeScale line, so splitting on it gives one entry per show,
    // with the time scale value left at the start of each entry.
    shows = output.Split("timeScale ", StringSplitOptions.RemoveEmptyEntries);
    return this;
  }

  /// <summary>The object's line and its children's, trimmed, from show number i; null if absent.</summary>
  public string Obj(int i, string name, int nth = 1) {
    string[] lines = shows[i].Split('\n');
    // Finds the nth line whose first trimmed word equals name, or -1 when there are fewer matches.
    int at = Enumerable.Range(0, lines.Length).Where(k => lines[k].Trim().Split(' ')[0] == name).Skip(nth - 1).DefaultIfEmpty(-1).First();
    if (at < 0) {
      return null;
    }
    int indent = lines[at].Length - lines[at].TrimStart().Length;
    // Takes the found line plus every following line indented deeper, stopping at the first line
    // at the same depth or shallower.
    return string.Join("\n", lines.Skip(at).TakeWhile((l, k) => k == 0 || l.Length - l.TrimStart().Length > indent).Select(l => l.Trim()));
  }

  public Dictionary<string, string> Prefs =>
    File.ReadAllLines(Path.Combine(dir, "PlayerPrefs.txt")).ToDictionary(l => l.Split('=')[0], l => l.Substring(l.IndexOf('=') + 1));

  public DataSave Data => (DataSave)new BinaryFormatter().Deserialize(new MemoryStream(Convert.FromBase64String(Prefs["data"])));

  /// <summary>
  /// Builds a data= prefs line to pass to the constructor, the reverse of what Data reads.
  /// </summary>
  public static string Save(DataSave ds) {
    MemoryStream m = new MemoryStream();
    new BinaryFormatter().Serialize(m, ds);
    return "data=" + Convert.ToBase64String(m.ToArray()) + "\n";
  }
}
