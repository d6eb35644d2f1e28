/*
 * Fires the event of the data entry whose reference string matches a given string exactly.
 */
using System.Collections.Generic;
using UnityEngine;
using Zalriria.StandardEvents;

public class IdenticalStringEvents : MonoBehaviour
{
    [System.Serializable]
    public class EventStringData
    {
        public string reference;
        public BasicEvent onIsReference;
    }

    public EventStringData[] data;

    public void Check(string baseString)
    {
        Debug.Log("Checking if " + baseString + " is among the event references");
        List<EventStringData> dataList = new List<EventStringData>(data);
        // Find returns only the first match, so an entry with a duplicate reference never fires
        // its event, and no match fires nothing.
        EventStringData res = dataList.Find((e) => { return e.reference == baseString; });

        if(res != null)
        {
            res.onIsReference.Invoke();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
