using System.Collections;
using UnityEngine;

public class Ball : MonoBehaviour {

    private Rigidbody2D m_rigid2d;
    private SpriteRenderer m_render;

    public AudioClip sinkHolesound;
    public AudioClip holeSound;
    public AudioClip bonusSound;
    
    Coroutine lastCoroutine;
    Vector3 targetPos;
    Vector3 targetScale;
    Color targetColor;
   

    public void Init()
    {
        // Grey (191/255 per channel) used for a sunk ball.
        targetColor = new Color(191f/255f, 191f / 255f, 191f / 255f, 1f);
        // Three quarters of the current scale, e.g. 1 becomes 0.75. It is taken here, before any
        // shrink happens.
        targetScale = transform.localScale - transform.localScale * 0.25f;
        m_rigid2d = GetComponent<Rigidbody2D>();
        m_rigid2d.constraints = RigidbodyConstraints2D.FreezeRotation;
        m_rigid2d.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        m_rigid2d.interpolation = RigidbodyInterpolation2D.None;
        m_rigid2d.gravityScale = 1f;
        m_rigid2d.drag = 0f;
        
        m_render = GetComponent<SpriteRenderer>();
        m_render.enabled = true;
        transform.GetChild(0).gameObject.SetActive(true);
        // Child 0 is treated as an effect object and removed after 1 s, so Init expects at least
        // one child.
        Invoke("RemoveEffectBall", 1f);
    }

    public void RemoveEffectBall()
    {
        Destroy(transform.GetChild(0).gameObject);
    }

    //OnTriggerEnter2D() called When Collision Occurs Between 2D colliders attached to GameObjects
    private void OnTriggerEnter2D(Collider2D coll) //When Ball Enters a Hole it starts Sinking
    {
        if (coll.tag== "Hole" || coll.tag == "ShrinkHole")
		{
            // The handle is kept so DistroyThis can stop the sinking routine.
            lastCoroutine =  StartCoroutine(SlideBall(coll.gameObject));            
		}
    }
    //ball.Destroy() is Called in Codes so Ball Gets Remove when They Collect.  
    //When Ball collects they Sink, Gets Shallow, and Sink Sound Plays
    //If Ball Enters a Shrink Hole the other Balls Stop and the Level Fails
    private IEnumerator SlideBall(GameObject hole)
    {    
        if(hole.tag== "Hole")

        {

            AudioManager.instance.PlaySoundClip(holeSound);
            gameObject.layer = 11;
            transform.localScale = targetScale;
            m_render.color = targetColor;
            // A realtime wait, so it is unaffected by Time.timeScale.
            yield return new WaitForSecondsRealtime(0.5f);
            Game.CollectBall(this);
        }
        if (hole.tag == "ShrinkHole")
        {
            AudioManager.instance.PlaySoundClip(sinkHolesound);
            gameObject.layer = 11;
            transform.localScale = targetScale;
            m_render.color = targetColor;
            // StopBalls skips this ball, so only the others lose their rigidbody.
            transform.parent.GetComponent<Level>().StopBalls(this);            
            yield return new WaitForSecondsRealtime(0.2f);
            Game.LevelFail("Oops ! A Ball lost in Shrink Hole.");
        }
    }
     //When two Collider 2D Which Collides with each other in Game Play Play Some Sound 
    void OnCollisionEnter2D(Collision2D coll)
    {

        if(coll.gameObject.tag=="Ball") // Ball Collides with Ball Sound Plays 
        {
            // A squared speed of 2.5 means roughly 1.58 units per second, which filters out soft
            // touches.
            if (coll.relativeVelocity.sqrMagnitude > 2.5f)
                AudioManager.instance.PlaySoundClip(AudioManager.instance.ballsound);
        }
    }
    public void Destroy()   //Ball is removed after a delay
    {
        // A 2 s delay lets the sink effect finish before removal.
        Invoke("DistroyThis", 2f);
    }

    //Ball Gets Discarded After Destroy() is Called 
    void DistroyThis()
    {
        if (lastCoroutine != null)
            StopCoroutine(lastCoroutine);
        Destroy(gameObject);
    }
}
