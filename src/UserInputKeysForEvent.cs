/*
 * Declares an empty Update in place of the base per-frame key refresh; Force methods set
 * held-direction flags that nothing here clears.
 */
using UnityEngine;

public class UserInputKeysForEvent : UserInputKeys 
{
    // ONLY FOR EVENTS

    void Update () { // Only for Event.
    }


    public void ForceUp()
    {
        UpPressed = true;
    }

    public void ForceDown()
    {
        DownPressed = true;
    }

    public void ForceLeft()
    {
        LeftPressed = true;
    }

    public void ForceRight()
    {
        RightPressed = true;
    }

    

}
