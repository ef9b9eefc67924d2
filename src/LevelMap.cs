/*
 * Drives one level button on the map. Each time it is enabled it rebuilds the level's data from
 * index, then shows the lock state, earned stars and score; a locked level gets a disabled button
 * with its details hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMap : MonoBehaviour {

	public int index;
	public GameObject lockImage;
	public Image[] stars;
	public Sprite star;
	public Text scoreText;
	public Text noText;

	private LevelData thisLevel;

	void OnEnable()
	{
		noText.text = index.ToString ();
		thisLevel = new LevelData (index);
		lockImage.SetActive (thisLevel.isLocked);
		// Only the first starCount images get the filled sprite, so stars must hold at least that
		// many entries.
		for (int i = 0; i < thisLevel.starCount; i++)
			stars [i].sprite = star;
		scoreText.text = thisLevel.levelScore.ToString ("000");
		if (thisLevel.isLocked) {
			gameObject.GetComponent<Button>().interactable = false;
			scoreText.gameObject.SetActive (false);
			noText.gameObject.SetActive (false);
			foreach (Image img in stars) 
				img.gameObject.SetActive (false);
		}
	}

	public LevelData GetData()
	{
		return thisLevel;
	}

	public void OnLevelClicked()
	{
		if (thisLevel.isLocked)
			return;
		AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
		thisLevel.LoadLevel ();
	}
}
