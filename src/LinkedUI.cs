/*
 * Keeps linkedElement active exactly while this component is enabled.
 */
using UnityEngine;

public class LinkedUI : MonoBehaviour 
{
    public GameObject linkedElement;

    void OnEnable()
    {
        linkedElement.SetActive(true);
    }

    void OnDisable()
    {
        linkedElement.SetActive(false);
    }
}
