using UnityEngine;
using UnityEngine.UI;

public class Notifi : MonoBehaviour
{
    private float alpha;
	// Use this for initialization
	void Start () {
		// The notification removes itself after 3 seconds.
		Destroy(gameObject, 3f);	
	}
	
	// Update is called once per frame
	void Update () {
        // Moves 0.8 * 0.0005 = 0.0004 units per frame, so the speed depends on frame rate.
        transform.Translate(Vector3.up * 0.8f * 0.0005f);
    }
}
