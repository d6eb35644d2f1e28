using Zalriria.Enums;
using UnityEngine;

public class Rotate : MonoBehaviour
{
    private Vector3 angle;

    // Use this for initialization
    private void Start()
    {
        angle = transform.eulerAngles;
    }

    // Update is called once per frame
    private void Update()
    {
        // Adds 100 degrees per second about Y, whatever the frame rate.
        angle.y += Time.deltaTime*100f;
        transform.eulerAngles = angle;
    }
}
