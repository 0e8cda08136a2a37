using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)] // the stand-in's engine state is static

// Each test starts the example's scene anew, runs its commands and reads what they print; no PlayerPrefs file stays
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// The prefs file is deleted before the scene starts, so a file left by an earlier run cannot
    /// set the sensitivity. File.Delete does nothing when the file is missing.
    /// </summary>
    const string PrefsFile = "PlayerPrefs.txt";
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    protected Scene scene;

    protected SceneTest()
    {
        // Numbers are printed and parsed with a period, so "0.250" and the speedometer's "9.5"
        // read the same on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        File.Delete(PrefsFile);
        Console.SetOut(output);
        scene = new Scene();
    }

    protected string Run(params string[] commands)
    {
        // The buffer is emptied first, so the returned text holds only what these commands
        // printed.
        output.GetStringBuilder().Clear();
        foreach (var command in commands) scene.Command(command);
        return output.ToString();
    }

    protected float Speed() => float.Parse(Regex.Match(Run("screen"), @"Speed: ([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

    /// <summary>
    /// Only whole lines match after trimming, so "sound: jump" must be the entire line.
    /// </summary>
    protected static int Count(string text, string part) => text.Split('\n').Count(line => line.Trim() == part);

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PrefsFile);
    }
}
