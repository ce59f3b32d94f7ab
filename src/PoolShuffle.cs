/*
 * Activates one randomly chosen object from the first ten pool entries after deactivating the
 * others.
 */
using UnityEngine;

public class PoolShuffle : MonoBehaviour {

    public GameObject[] pool = new GameObject[15];

	// Use this for initialization
	void Start () {
        loadRandomPool();
    }

    void loadRandomPool()
    {
        // The integer overload excludes the maximum, giving 0 to 9; the chosen slot is not
        // null-checked, so each of the first ten slots needs an object.
        int randy = Random.Range(0, 10);
        Debug.Log("randy:  " + randy);
        for (int i = 0; i <= 9; i++)
        {
            if (pool[i] != null)
            {
                pool[i].SetActive(false);
            }
        }
        pool[randy].SetActive(true);
    }

}
