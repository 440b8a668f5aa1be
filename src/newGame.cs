/*
 * Loads scene index 1 when this object is clicked or loadlevel runs.
 */
using UnityEngine;

public class newGame : MonoBehaviour
{
    void Start ()
    {
    }

    void OnMouseDown ()
    {
        Application.LoadLevel(1);
    }

    void loadlevel ()
    {
        Application.LoadLevel(1);
    }

    void Update ()
    {
    }
}
