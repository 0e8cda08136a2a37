// The start: builds the scene as a Unity scene file would hold it, then runs the commands typed on standard input,
// one a line, 60 frames a second.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using _Project.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

// Scene builds a camera, a player and a pause canvas, fills the scripts' private fields by
// reflection and runs one frame. Each input line then goes to Scene.Command: hold drives keyboard
// and mouse controls over a number of Engine frames, type and slider change the pause widgets, and
// screen prints the OnGUI labels and the pose. A FormatException while parsing prints the usage,
// and reading goes on until end of input.
var scene = new Scene();
for (string line; (line = Console.ReadLine()) != null;)
{
    try { scene.Command(line); }
    catch (FormatException) { Console.WriteLine(Scene.Usage); }
}

public class Scene
{
    public const string Usage = "commands: hold N KEY... [look=DX,DY] [scroll] | type TEXT | slider V | screen";
    public readonly Transform camera, player;
    public readonly CapsuleCollider collider;
    public readonly GameObject panel;
    public readonly Slider slider;
    public readonly TMP_InputField field;

    public Scene()
    {
        Engine.NewScene();
        // Made first in the fresh scene, so its Awake sets Camera.main, which NewScene cleared.
        camera = new GameObject("Main Camera").AddComponent<Camera>().transform;

        var body = new GameObject("Player");
        player = body.transform;
        body.AddComponent<Rigidbody>();
        collider = body.AddComponent<CapsuleCollider>();
        collider.radius = 0.5f;
        collider.height = 2f;
        // With height 2, a centre 1 up puts the capsule's bottom at the player's own y (y + 1 -
        // 1), so the stub physics keeps player.position.y at 0 or above.
        collider.center = new Vector3(0f, 1f, 0f);
        body.AddComponent<AudioSource>();
        // AddComponent runs Awake and OnEnable at once, before the Set calls fill its fields; only
        // Start, in the frame below, sees them set.
        var controller = body.AddComponent<PlayerController>();
        Set(controller, "groundLayer", (LayerMask)1); // Default
        Set(controller, "footstepSounds", new[] { Clip("footstep") });
        Set(controller, "jumpSound", Clip("jump"));
        Set(controller, "landSound", Clip("land"));
        Set(controller, "slideSound", Clip("slide"));

        var canvas = new GameObject("Canvas");
        panel = new GameObject("Pause Panel");
        slider = panel.AddComponent<Slider>();
        field = panel.AddComponent<TMP_InputField>();
        var settings = canvas.AddComponent<SensitivitySettings>();
        Set(settings, "sensSlider", slider);
        Set(settings, "sensInputField", field);
        Set(settings, "playerController", controller);
        var menu = canvas.AddComponent<UIPanel>();
        Set(menu, "panel", panel);
        Set(menu, "playerController", controller);

        // 1/60 s is below the 0.02 s fixed step, so this frame runs Update but no FixedUpdate.
        Engine.Frame(); // the first frame, in which Start runs
    }

    // A blank placeholder for the sound's art
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// A name not declared on the runtime type makes GetField return null, and SetValue then throws
    /// NullReferenceException.
    /// </summary>
    static void Set(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    public void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line gives no words, so FirstOrDefault yields null and falls to the usage, as
        // does hold with no count.
        switch (words.FirstOrDefault())
        {
            case "hold" when words.Length > 1: Hold(int.Parse(words[1]), words.Skip(2).ToArray()); break;
            // Trimming first makes Substring(4) cut exactly the word type: "  type 2.5 " leaves
            // "2.5".
            case "type": field.text = line.Trim().Substring(4).Trim(); field.onEndEdit.Invoke(field.text); break;
            case "slider" when words.Length > 1: slider.value = float.Parse(words[1], CultureInfo.InvariantCulture); break;
            case "screen": Screen(); break;
            default: Console.WriteLine(Usage); break;
        }
    }

    // Those keys held, all others up, for the frames; look=DX,DY moves the mouse and scroll turns the wheel in each
    void Hold(int frames, string[] words)
    {
        float[] look = words.FirstOrDefault(w => w.StartsWith("look="))?.Substring(5).Split(',')
            .Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray() ?? new float[2];
        foreach (var key in Keyboard.current.allKeys) key.Value.value = words.Contains(key.Key) ? 1f : 0f;
        for (int i = 0; i < frames; i++)
        {
            // Set in each frame because Engine.Frame zeroes mouse delta and scroll at its end; the
            // keys stay as set above.
            Mouse.current.delta.x.value = look[0];
            Mouse.current.delta.y.value = look[1];
            Mouse.current.scroll.y.value = words.Contains("scroll") ? 1f : 0f;
            Engine.Frame();
        }
    }

    // What a player would see: the GUI's labels, then the menu, the cursor and the player's pose
    void Screen()
    {
        Engine.DrawGUI();
        Vector3 p = player.position, c = camera.localPosition, r = camera.localRotation.eulerAngles;
        Console.WriteLine($"panel {(panel.activeSelf ? "shown" : "hidden")}, cursor {Cursor.lockState} " +
            $"{(Cursor.visible ? "visible" : "hidden")}, time scale {Time.timeScale}");
        Console.WriteLine($"slider {slider.value:F3}, field \"{field.text}\"");
        Console.WriteLine($"player ({p.x:F2}, {p.y:F2}, {p.z:F2}) yaw {Signed(player.eulerAngles.y):F1}, " +
            $"camera ({c.x:F2}, {c.y:F2}, {c.z:F2}) pitch {Signed(r.x):F1} tilt {Signed(r.z):F1}, collider height {collider.height:F2}");
    }

    /// <summary>
    /// Maps 0..360 to -180..180: 350 gives -10, and 180 stays 180.
    /// </summary>
    static float Signed(float angle) => angle > 180f ? angle - 360f : angle;
}
