/*
 * Gives every child Image a random sprite from triSprites on wake, unless the first slot is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class starShuffle : MonoBehaviour {

	 public Sprite[] triSprites = new Sprite[6];

	// Use this for initialization
	void Awake () {
        if (triSprites[0] == null) { return; }
        foreach(Transform child in transform)
        {
            int rand = Random.Range(0, 6);
            child.GetComponent<Image>().sprite = triSprites[rand];
        }

	}
}
