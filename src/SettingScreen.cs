/*
 * Settings popup for ball speed and tilt calibration. Opening plays PopOpen, hides the calibration
 * visuals, shows the current speed on the slider, hides the banner ad and logs the screen;
 * disabling restores the banner and logs the main screen. Calibrate starts CalibrateDevice, which
 * samples Input.acceleration while a progress bar fills, averages the samples and passes the mean
 * to PlayerController.Calibrate. OnClose only plays PopClose; the popup is deactivated through
 * ReturnResult.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SettingScreen : MonoBehaviour
{
    public Image calibrateImage;
    public Image progressImage;
    public Sprite calibrateUndone;
    public Sprite calibrateDone;
    /// <summary>
    /// Static, so every instance shares the source set by the latest Start; OnDisable relies on it
    /// being set.
    /// </summary>
    private static AudioSource m_Audiosource;
    public AudioClip calibrateSound;
    public Slider m_speedSlider;
    public Button[] btnToDisable;
    public Animation m_animComp;
    void OnEnable()
    {
        m_animComp.Play("PopOpen");
        calibrateImage.gameObject.SetActive(false);
        progressImage.gameObject.SetActive(false);
        m_speedSlider.value = PlayerController.BallSpeed;
        AdController.HideBannerAdmob();
        GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder()
                                   .SetScreenName("SettingScreen"));
    }

    void OnDisable()
    {
        // Stops a calibration still in progress when the popup closes, and undoes what it set:
        // the buttons, the calibration sound and its pitch.
        StopAllCoroutines();
        foreach (Button btn in btnToDisable)
            btn.interactable = true;
        m_Audiosource.Stop();
        m_Audiosource.pitch = 1f;
        AdController.ShowBannerAdmob();
        GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder()
                                   .SetScreenName("MainScreen"));
    }

    void Start()
    {
        m_Audiosource = gameObject.GetComponent<AudioSource>();
        m_Audiosource.Stop();
    }

    public void Calibrate()
    {
		AudioManager.instance.PlaySoundClip (AudioManager.instance.click);
        // The coroutine disables the buttons in btnToDisable for its whole run and re-enables them
        // at the end.
        StartCoroutine(CalibrateDevice());
        GoogleAnalyticsV4.instance.LogEvent("SettingScreen"
                            , "User Interaction", "Calibrate", 0);
    }

    private IEnumerator CalibrateDevice()
    {
        foreach (Button btn in btnToDisable)
            btn.interactable = false;
        calibrateImage.sprite = calibrateUndone;
        calibrateImage.gameObject.SetActive(true);
        progressImage.fillAmount = 0;
        progressImage.gameObject.SetActive(true);
        // Five slots; the index is fillAmount times 4, truncated, so fill 0.62 gives 2.48 and slot
        // 2. Each slot keeps the last sample taken in its quarter, and slot 4 is written only when
        // fill is exactly 1.
        Vector3[] record = new Vector3[5];
        if(AudioManager.instance.SoundFlag)
            m_Audiosource.Play();
        else
            m_Audiosource.Stop();
        do
        {
            // At 0.3 per second the bar fills in about 3.3 seconds; Image clamps fillAmount to 1,
            // which lets the exact comparison below end the loop.
            progressImage.fillAmount += (Time.deltaTime * 0.3f);
            record[(int)(progressImage.fillAmount * 4)] = Input.acceleration;
            // Pitch rises at the same rate as the fill, so it goes up by about 1 over a full
            // calibration.
            m_Audiosource.pitch += Time.deltaTime * 0.3f;
            yield return new WaitForEndOfFrame();
        } while (progressImage.fillAmount != 1);

        calibrateImage.sprite = calibrateDone;
        progressImage.gameObject.SetActive(false);
        Vector3 result = Vector3.zero;
        // Sums the five samples per component and divides by 5; x values 0.1, 0.1, 0.2, 0.2 and
        // 0.4 give a mean x of 0.2.
        foreach (Vector3 v in record)
        {
            result.x += v.x;
            result.y += v.y;
            result.z += v.z;
        }
        result /= record.Length;
        m_Audiosource.Stop();
        m_Audiosource.pitch = 1f;
        PlayerController.Calibrate(result);
        AudioManager.instance.PlaySoundClip(calibrateSound);
        // The done icon stays and the buttons stay disabled for half a second of scaled time.
        yield return new WaitForSeconds(0.5f);
        foreach (Button btn in btnToDisable)
            btn.interactable = true;
        calibrateImage.gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("SettingScreen"
                    , "User Interaction", "Calibrate Succ", 0);
    }

    public void OnSpeedChange(float val)
    {
        // The slider value is truncated to an int, so 3.7 becomes 3.
        PlayerController.SetSpeed((int)val);
        GoogleAnalyticsV4.instance.LogEvent("SettingScreen"
                    , "User Interaction", "Speed Change", 0);
    }

    /// <summary>
    /// Deactivating runs OnDisable, which stops any calibration and restores buttons, sound pitch
    /// and banner.
    /// </summary>
    public void ReturnResult() { gameObject.SetActive(false);}
    public void OnClose()
    {
		AudioManager.instance.PlaySoundClip (AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("SettingScreen"
                            , "User Interaction", "Close", 0);
        m_animComp.Play("PopClose");
    }
}
