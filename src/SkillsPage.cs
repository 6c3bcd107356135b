/*
 * Base type for skill pages, with empty virtual Init and Upgrade methods for subclasses to
 * override.
 */
using UnityEngine;

public class SkillsPage : MonoBehaviour
{
    public virtual void Init()
    {

    }

    public virtual void Upgrade()
    { 
    }
}
