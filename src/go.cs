/*
 * Sets the static staticscript.goStatic flag to true, and nothing here resets it.
 */
using UnityEngine;

public class go : MonoBehaviour
{

    public void setgo()
    {
        staticscript.goStatic = true;
    }
}
