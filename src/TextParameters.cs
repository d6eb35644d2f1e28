/*
 * Rebuilds baseText into the display string on Start and on every SetParameter call. It turns
 * escaped "\n" pairs into newlines and swaps the <parameterID> placeholder for the current value.
 */
using Zalriria.StandardEvents;
using UnityEngine;

public class TextParameters : MonoBehaviour
{
    public string baseText;
    public string parameterID;
    public string parameterValue;

    [System.Serializable]
    public class StringEvent : UnityEngine.Events.UnityEvent<string>
    {

    }
    public StringEvent onTextUpdate;

    private void Start()
    {
        UpdateText();
    }

    public void SetParameter(string value)
    {
        parameterValue = value;
        UpdateText();
    }

	public void SetParameter(float value)
	{
		parameterValue = value.ToString();
		UpdateText();
	}

    private void UpdateText()
    {
        // Example: "Width: <w>" with ID w and value 120 gives "Width: 120".
        onTextUpdate.Invoke(baseText.Replace("\\n", "\n").Replace("<" + parameterID + ">", parameterValue));
    }
}
