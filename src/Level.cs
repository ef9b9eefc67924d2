using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Access Each and Every Ball in Level
public class Level : MonoBehaviour {

    private AnimationCurve curve;

    [HideInInspector]
    public int levelTime;
    [HideInInspector]
    public int NoOfBalls;
  
    private void OnEnable()
    {
        // Any clear or fail freezes this level's balls.
        Game.OnLevelClear += OnGameStop;
        Game.OnLevelFail += OnGameStop;
    }

    private void OnDisable()
    {
        Game.OnLevelClear -= OnGameStop;
        Game.OnLevelFail -= OnGameStop;
    }
    
    public IEnumerator Init()
    {
        // Time grows with level id, e.g. level 3 gets 3*10+80 = 110.
        levelTime = LevelManager.instance.selectedLevelData.levelId * 10 + 80;
        NoOfBalls = 0;
        Ball[] balls = gameObject.GetComponentsInChildren<Ball>();    //Gives Balls in ArrayForm
        NoOfBalls = balls.Length;
       //Every 5 balls are Picked to Enable
        int batchInit = NoOfBalls / 5;
        int remBalls = NoOfBalls % 5;
        int counter = 0;
       
        if (batchInit > 0)
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < batchInit; j++)
                {
                    int index = j * 5 + i;                     
                    balls[index].Init();

                    // Reports 0 collected against the running count of enabled balls.
                    Game.OnBallUpdated(0, ++counter, false);
                }
                AudioManager.instance.PlaySoundClip(AudioManager.instance.ballInit);
                yield return new WaitForSeconds(0.2f);

            }
        }
        if (remBalls > 0)
        {

            for (int i = 0; i < remBalls; i++)
            {
                int index = 5 * batchInit + i;                
                balls[index].Init();

                Game.OnBallUpdated(0, ++counter, false);
                AudioManager.instance.PlaySoundClip(AudioManager.instance.ballInit);
                yield return new WaitForSeconds(0.2f);
            }
        }

    }

    public void OnGameStop()
    {        
        PlayerController.isGameRunning = false;
        Ball[] balls = gameObject.GetComponentsInChildren<Ball>();

        foreach (Ball ball in balls)
        {
            // Destroy is deferred to the end of the frame, so physics still acts this frame.
            Destroy(ball.gameObject.GetComponent<Rigidbody2D>());  //NOT POSSIBLE TO REMOVE RIGIDBODY IMMEDIATELY. AND HENCE CAN'T PLAY IN NEXT GAMES
           
        }
    }
   //When Shrink Hole  is Colllected other than Shrink Hole Ball Stops  
    public void StopBalls(Ball ball)
    {
        PlayerController.isGameRunning = false;
        Ball[] balls = gameObject.GetComponentsInChildren<Ball>();

        foreach (Ball ballObj in balls)
        {
            // The sinking ball keeps its rigidbody.
            if (ballObj.Equals(ball))
                continue;

            Destroy(ballObj.gameObject.GetComponent<Rigidbody2D>());  //NOT POSSIBLE TO REMOVE RIGIDBODY IMMEDIATELY. AND HENCE CAN'T PLAY IN NEXT GAMES
        }
    }

}
