/*
 * Deactivates its own GameObject once WaitTime seconds pass after each enable, since OnEnable
 * restarts the timer.
 */
using UnityEngine;

public class HideWaitTime : MonoBehaviour {


    public float WaitTime = 3.0f;
    private float enableTime;

	protected void OnEnable()
	{
        enableTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
	    if( ( Time.time - enableTime) > WaitTime )
        {
            Hide();
        }
	}

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
