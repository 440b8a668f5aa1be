using UnityEngine;

public class go : MonoBehaviour
{

    public go()
    {
    }

    /// <summary>
    /// Only sets the static flag. Nothing in this class clears it.
    /// </summary>
    public void setgo()
    {
        staticscript.goStatic = true;
    }
}
