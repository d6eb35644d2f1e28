/*
 * Component holding a StringEvent and a group number, stored in groupID and set through the
 * write-only GroupID property.
 */
using Zalriria.StandardEvents;
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    private int groupID;
    public StringEvent onNewColor;

    public int GroupID
    {
        set
        {
            this.groupID = value;
        }
    }

    public void SetColor(float fIndex)
    {
    }

    public void SetColor(int index)
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
