/*
 * Singleton black full-screen Image that fades the view in or out. Awake registers the instance,
 * keeps the parent object alive across scene loads and hides itself fully transparent. Fade is a
 * coroutine: fading in activates the object and raises alpha to 1; fading out lowers it to 0 and
 * then deactivates it. While active, each scene load starts a fade-out if the last fade was a
 * fade-in, so the screen clears by itself after a faded scene change.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

[RequireComponent(typeof(Image))]
public class ScreenFader : MonoBehaviour {

    public static ScreenFader instance;
    Image fader;

    public enum FadeDirection
    {
        FadeOut = 0,
        FadeIn = 1
    }

    public FadeDirection fadeDir;
    public float fadeSpeed = 0.8f;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        // Needs a parent transform; the parent, and with it this fader, survives scene loads.
        DontDestroyOnLoad(this.gameObject.GetComponent<Transform>().parent.gameObject);
        fadeDir = FadeDirection.FadeOut;
        fader = this.gameObject.GetComponent<Image>();
        fader.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }

    public IEnumerator Fade(FadeDirection direction)
    {
        fadeDir = direction;

        if (fadeDir == FadeDirection.FadeIn)
            this.gameObject.SetActive(true);

        Color sourceColor = fader.color;
        Color newColor = sourceColor;
        // The enum value doubles as the target alpha: FadeOut is 0 and FadeIn is 1.
        Color targetColor = new Color(0.0f, 0.0f, 0.0f, (float)direction);

        float interval = 0.01f;
        float timer = 0.0f;

        // The exact comparison ends the loop because Mathf.Lerp clamps t at 1, so alpha lands
        // exactly on the target once timer reaches fadeSpeed.
        while (!fader.color.a.Equals(targetColor.a))
        {
            newColor.a = Mathf.Lerp(sourceColor.a, targetColor.a, timer / fadeSpeed);
            fader.color = newColor;
            // Each step adds the frame time plus 0.01; with fadeSpeed 0.8 and frames of 0.016 s, t
            // reaches 1 after about 31 steps.
            timer += Time.deltaTime + interval;
            yield return new WaitForSecondsRealtime(interval);

        }

        if (fadeDir == FadeDirection.FadeOut)
            this.gameObject.SetActive(false);
    }

    private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if(fadeDir == FadeDirection.FadeIn)
        StartCoroutine(Fade(FadeDirection.FadeOut));
    }
}
