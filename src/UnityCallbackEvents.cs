using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Contain Callback Events that can be assigned in Unity Editor. Since they are UnityEvents they will appear in Play Mode.
/// </summary>
public class UnityCallbackEvents : MonoBehaviour
{
    //Allow to set assigned event in unity editor
    public bool ignoreEvents = false;
    public bool IgnoreEvents { get => ignoreEvents; set => ignoreEvents = value; }

    [SerializeField]
    public UnityEvent onAwake;
    public UnityEvent onStart;
    public UnityEvent onEnable;
    public UnityEvent onFirstEnable;
    public UnityEvent onDisable;


    private bool wasEnabledBefore;

    private void Awake()
    {
        wasEnabledBefore = false;

        if (IgnoreEvents) return;

        onAwake.Invoke();
    }

    private void Start()
    {
        if (IgnoreEvents) return;

        onStart.Invoke();
    }

    private void OnEnable()
    {
        if (IgnoreEvents) return;

        Debug.Log("UnityCallbackEvent: " + gameObject.name);

        onEnable.Invoke();

        if(!wasEnabledBefore)
        {
            onFirstEnable.Invoke();
            wasEnabledBefore = true;
        }
    }

    private void OnDisable()
    {
        if (IgnoreEvents) return;

        onDisable.Invoke();
    }
}
