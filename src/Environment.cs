/*
 * Base for environment objects; it toggles a protected theWorld flag through the overridable
 * TheWorld and TheWorldExit.
 */
using UnityEngine;

public class Environment : MonoBehaviour
{
    protected bool theWorld; //设置标签

    public virtual void TheWorld()
    {
        theWorld = true;
    }

    public virtual void TheWorldExit()
    {
        theWorld = false;
    }
}
