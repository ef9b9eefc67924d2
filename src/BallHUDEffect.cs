/*
 * Plays the attached Animation whenever its object is enabled. Awake caches the component and
 * hides the object, and StopAnimation halts playback and hides it again.
 */
using UnityEngine;

public class BallHUDEffect : MonoBehaviour {
	
    private Animation m_animation;

	void Awake () {
        m_animation = GetComponent<Animation>();
        gameObject.SetActive(false);
    }
		
	public void OnEnable ()
    {
        m_animation.Play();
	}

    public void StopAnimation()
    {
        m_animation.Stop();
        gameObject.SetActive(false);
    }
}
