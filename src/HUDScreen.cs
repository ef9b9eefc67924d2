/*
 * In-game overlay that listens to static Game and TimeController events while enabled, updating
 * the timer text, ball counter and pause button. It also exposes a static ShowBonusEffect that
 * reaches the live screen through a static instance, set in Start and cleared in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDScreen : MonoBehaviour
{
    
    public GameObject m_ballEffect;

    public Button btnPause;
    public Text txtTimer;
    public Text txtTitle;
    public Text txtBalls;
    public Text txtBonus;

    static HUDScreen instance;
    
    void OnEnable()
    {
        // Handlers are added in OnEnable and removed in OnDisable, so the static events do not
        // call a disabled or destroyed HUD.
        TimeController.OnTimeUpdated += OnTimeUpdateHandler;
        Game.OnBallUpdated += OnBallUpdateHandler;
        Game.OnLevelClear += OnGameClearHandler;
        Game.OnLevelFail += OnGameEndHandler;        
        Game.OnGameStart += GameStart;
    }
    void OnDisable()
    {
        TimeController.OnTimeUpdated -= OnTimeUpdateHandler;
        Game.OnBallUpdated -= OnBallUpdateHandler;
        Game.OnLevelClear -= OnGameClearHandler;
        Game.OnLevelFail -= OnGameEndHandler;
        Game.OnGameStart -= GameStart;
    }
  
    void Start()
    {        
        instance = this;        
        txtTitle.text = "Level " + LevelManager.instance.selectedLevelData.levelId;        
    }
    public void GameStart()
    {
        btnPause.interactable = true;
    }

    public void OnPause()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        Game.PauseGame();
    }
    
    public void OnTimeUpdateHandler(int timeLeft)
    {        
        txtTimer.text = (timeLeft / 60).ToString("00") + " : " + (timeLeft % 60).ToString("00");
        // In the last ten seconds, each per-second update shows the timer and FlashTimer hides it
        // 0.6 seconds later, making it blink. At 0 no hide is scheduled, so the timer stays
        // visible.
        if(timeLeft <= 10)
        {
            txtTimer.gameObject.SetActive(true);
            if (timeLeft > 0)
                Invoke("FlashTimer", 0.6f);
        }
        else
        {
            // Above ten seconds, for example after bonus time is added, any pending hide is
            // cancelled.
            CancelInvoke("FlashTimer");
            txtTimer.gameObject.SetActive(true);
        }
    }
    void FlashTimer()
    {
        txtTimer.gameObject.SetActive(false);
    }

    public void OnBallUpdateHandler(int ballColleted , int ballCount, bool showEffect)
    {
        txtBalls.text = ballColleted.ToString("00") + " / " + ballCount.ToString("00");
        if(showEffect)
        {
            m_ballEffect.SetActive(true);
            AudioManager.instance.PlaySoundClip(AudioManager.instance.ballCollected);
        }
    }

    public void OnGameClearHandler()
    {
        CancelInvoke("FlashTimer");
        txtTimer.gameObject.SetActive(true);
        txtTimer.GetComponent<Animation>().Play();
        txtBalls.GetComponent<Animation>().Play();
    }
    public void OnGameEndHandler()
    {
        CancelInvoke("FlashTimer");
        txtTimer.gameObject.SetActive(true);
    }

    public static void ShowBonusEffect(int bonus)
    {
        // Bonus seconds use the same mm : ss form, e.g. 75 shows "+01 : 15". This relies on
        // instance, so it works only after Start and before OnDestroy.
        instance.txtBonus.text = "+" + (bonus / 60).ToString("00") + " : " + (bonus % 60).ToString("00");
        instance.txtBonus.GetComponent<Animation>().Play();
    }
    void OnDestroy()
    {
        instance = null;
    }
    
}
