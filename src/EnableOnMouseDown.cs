/*
 * Keeps the listed objects active while the left mouse button is held and inactive otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnableOnMouseDown : MonoBehaviour
{

    bool state, prevState;
    public List<GameObject> elements;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        state = Input.GetMouseButton(0);

        // Comparing with the previous frame means SetActive runs only on press and release, not
        // every frame.
        if (state != prevState)
        {
            for (int i = 0; i < elements.Count; ++i)
            {
                elements[i].SetActive(state);
            }

            prevState = state;
        }
    }
}
