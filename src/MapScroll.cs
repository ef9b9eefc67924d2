/*
 * Sizes and scrolls the level map so the first unlocked, uncleared level is in view at start. The
 * content is 250 wide per level up to that one plus one, and the scroll offset is clamped so the
 * view stays inside the content.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapScroll : MonoBehaviour 
{
    public LevelMap[] levels;
	public ScrollRect scrRect;
    public RectTransform rectData;
	// Use this for initialization
	void Start () 
	{
		RearrangeScrollView ();
	}

	void RearrangeScrollView()
	{
		int lastN = GetLastPlayableLevel ();
		float contentWidth;
		if (lastN <= 0)
			contentWidth= 5000;
		else
			contentWidth = 250 * (lastN+1);
		// For example, lastN 4 gives 1250, lastN 1 gives 500 and is raised to 750, and having no
		// playable level gives the full 5000.
		contentWidth = Mathf.Clamp (contentWidth, 750, 5000);
		float maxClampX = (contentWidth - scrRect.GetComponent<RectTransform> ().sizeDelta.x) / 2;
		maxClampX = maxClampX < 0 ? 0 : maxClampX;
		scrRect.content.sizeDelta = new Vector2 (contentWidth, 250);
		scrRect.horizontalNormalizedPosition = 0;
        rectData.anchoredPosition = new Vector2 (2100 - scrRect.content.anchoredPosition.x, 0);

		Vector3 desirePosition;
		if (lastN <= 0)
			desirePosition = new Vector3 (-maxClampX, 0, 0);
		else {
			// This assumes levels[i] has index i + 1, so level lastN sits at lastN - 1.
			desirePosition = rectData.TransformPoint (levels [lastN - 1].GetComponent<RectTransform> ().anchoredPosition);
			desirePosition = scrRect.content.InverseTransformPoint (desirePosition);
			desirePosition.x = Mathf.Clamp (desirePosition.x, -maxClampX, maxClampX);
		}
		scrRect.content.anchoredPosition3D = -1 * desirePosition;
	}

	int GetLastPlayableLevel()
	{
		int LastN = 0;
		foreach (LevelMap data in levels) {
			if (!data.GetData().isLocked && !data.GetData().isLevelCleared) {
				LastN = data.index;
				break;
			}
		}
		return LastN;
	}
}
