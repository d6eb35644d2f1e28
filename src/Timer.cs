using UnityEngine;

using UnityEngine.Events;

public class Timer : MonoBehaviour
{
    /*
     This class a simple timer to invoke a event after a gven delay
         */

    private bool isRunning;

    public float delay;
    private float timeLeft;

    public UnityEvent onTimeOut;


    public bool runOnEnable; //if true will start the timer as soon as the GameObject it's attached gets enabled.

    private void OnEnable()
    {
        timeLeft = delay;

        if (runOnEnable)
            Run();
    }

    public void Run()
    {
        isRunning = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isRunning) return;

        timeLeft -= Time.deltaTime;

        if (timeLeft <= 0)
        {
            Debug.Log("TIMEOUT");
            onTimeOut.Invoke();

            isRunning = false;
            timeLeft = delay;
        }
    }
}
