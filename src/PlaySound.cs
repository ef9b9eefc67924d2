/*
 * Button handler that plays its assigned clip through the shared AudioManager.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    public AudioClip sound;

    public void OnClickPlaySound()
    {
		AudioManager.instance.PlaySoundClip (sound);
	}
}
