// The host's part: the user's taps, tilts and the Back key, typed as commands. Each command but
// wait and show is followed by one frame.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    public const string Help = "commands: click NAME | slide NAME VALUE | toggle NAME | tilt X Y Z | back | hit OBJECT OTHER | wait SECONDS | show | quit";

    /// <summary>Runs one command line; false once the user quits.</summary>
    public static bool Run(string line)
    {
        // Splitting with a null separator breaks on any whitespace, and RemoveEmptyEntries drops
        // runs of it, so "  slide  Speed 0.5" gives three words.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and runs no frame.
        if (w.Length == 0) return true;
        // A missing word (w[1] past the end) or text float.Parse rejects lands in the catch below,
        // which prints the help and skips the frame.
        try
        {
            switch (w[0])
            {
                // quit, wait, show and unknown words return before the frame step at the end; the
                // other commands break out of the switch and reach it.
                case "quit": return false;
                case "wait": Host.RunSeconds(Number(w[1])); return true;
                case "show": Show(); return true;
                case "click":
                    Button button = Control<Button>(w[1]);
                    if (button != null && !button.interactable) Host.Print(w[1] + " is not interactable");
                    else if (button != null) button.onClick.Invoke();
                    break;
                case "slide":
                    Slider slider = Control<Slider>(w[1]);
                    if (slider != null) slider.value = Number(w[2]);
                    break;
                case "toggle":
                    Toggle toggle = Control<Toggle>(w[1]);
                    if (toggle != null) toggle.isOn = !toggle.isOn;
                    break;
                case "tilt": Input.acceleration = new Vector3(Number(w[1]), Number(w[2]), Number(w[3])); break;
                case "back": Host.SetKey(KeyCode.Escape, true); break;
                case "hit":
                    // The other collider is looked up first, so a missing second word throws
                    // before the target is searched.
                    Collider2D other = Control<Collider2D>(w[2]);
                    GameObject target = Control<Transform>(w[1])?.gameObject;
                    if (target != null && other != null) target.SendMessage("OnTriggerEnter2D", other);
                    break;
                default: Host.Print(Help); return true;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Host.Print(Help);
            return true;
        }
        // The frame runs with Escape still down from back, and the key is released only
        // afterwards, so back is held for this one Host.Frame call.
        Host.Frame();
        Host.SetKey(KeyCode.Escape, false);
        return true;
    }

    /// <summary>
    /// Invariant culture reads a decimal point the same on every locale, so "0.5" parses as one
    /// half.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Returns the component only when the object exists, is active in the hierarchy and has T;
    /// otherwise it prints which check failed and returns null.
    /// </summary>
    static T Control<T>(string name) where T : Component
    {
        GameObject go = Host.Find(name);
        T control = go == null ? null : go.GetComponent<T>();
        if (go == null || !go.activeInHierarchy) Host.Print(name + (go == null ? " is not here" : " is not active"));
        else if (control == null) Host.Print(name + " is not a " + typeof(T).Name);
        else return control;
        return null;
    }

    /// <summary>Prints the active texts, pictures and buttons, and the 2D gravity.</summary>
    static void Show()
    {
        foreach (GameObject go in Host.Objects(false))
        {
            // A UI Text wins over a TextMesh on the same object.
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text;
            Sprite sprite = go.GetComponent<Image>()?.sprite;
            if (text != null) Host.Print("  " + go.name + ": " + text.Replace("\n", " "));
            if (sprite != null) Host.Print("  " + go.name + ": [" + sprite.name + "]");
        }
        // Non-interactable buttons carry (off), e.g. "Play Info Cart(off)".
        Host.Print("  buttons: " + string.Join(" ", Host.Objects(false).Where(g => g.GetComponent<Button>() != null)
            .Select(g => g.name + (g.GetComponent<Button>().interactable ? "" : "(off)"))));
        Host.Print("  gravity: " + Physics2D.gravity);
    }
}
