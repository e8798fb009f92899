/*
 * Hides its GameObject at Start and shows it again after WaitTime seconds.
 */
using UnityEngine;

public class ShowWaitTime : MonoBehaviour {

    public float WaitTime = 1.0f;

	void Awake () {
       
	}

    void Start () {
        gameObject.SetActive(false);
        Invoke("Show", WaitTime);	
	}
	
    void Show()
    {
        gameObject.SetActive(true);
    }

}
