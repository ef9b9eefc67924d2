/*
 * Shows a time-bonus pickup once a set number of balls is collected; a ball touching it adds its
 * seconds to the timer and removes it.
 */
using UnityEngine;


public class TimeBonus : MonoBehaviour {

    public int timeBonus;
    public int ballCountToShow;
    public int secondsToStay;
    public TextMesh mesh;

    private void Awake()
    {
        mesh.text = timeBonus.ToString();
        // Subscribing before hiding itself keeps the handler live while the object is inactive,
        // which lets it reappear.
        Game.OnBallUpdated += OnBallUpdateHandler;
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        Game.OnBallUpdated -= OnBallUpdateHandler;
    }

    public void OnBallUpdateHandler(int ballColleted, int ballCount, bool flag)
    {
        // The first argument is the collected total sent with OnBallUpdated, not the level's ball
        // count.
        if (ballColleted == ballCountToShow)
            ActivateBonus();
    }
    public void ActivateBonus()
    {
        gameObject.SetActive(true);
        AudioManager.instance.PlaySoundClip(AudioManager.instance.bonusShown); //Bonus Sound Plays When Target is Activated
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Ball")  //If Ball hits the Target Bonus Time is Added
            AddBonusTime();
    }

    private void AddBonusTime()         
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.bonusCollected); //Bonus collection plays
        TimeController.AddBonusTime(timeBonus);
        Destroy(gameObject);
    }

}
