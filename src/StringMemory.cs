/*
 * Holds one string: PushString replaces it and raises onPush, while PopString re-raises it without
 * clearing it and logs instead when it is null or empty.
 */
using Zalriria.StandardEvents;
using UnityEngine;

public class StringMemory : MonoBehaviour {

    public string memory;

    public StringEvent onPush;
    public StringEvent onPop;

    public void PushString(string str)
    {
        memory = str;
        onPush.Invoke(memory);
    }

    public void PopString()
    {
        if (!string.IsNullOrEmpty(memory))
        {
            onPop.Invoke(memory);
        }else{
            Debug.Log("No string to pop");
        }
    }
}
