/*
 * Holds a bool that can be set for a timed span, after which polling FakeUpdate with the current
 * time restores the value it was constructed with.
 */
using UnityEngine;

public class TimedBool
{
    bool initialValue;
    bool currentValue;
    float startTime;
    float duration;
    bool boolLocked;

    public bool Value
    {
        get { return currentValue; }
    }

    public TimedBool(bool initialValue)
    {
        this.initialValue = initialValue;
        currentValue = initialValue;
    }

    public void ChangeBool(bool value, float duration, float startTime)
    {
        this.duration = duration;
        this.startTime = startTime;
        currentValue = value;
    }
    /// <summary>
    /// Setting false locks the value so FakeUpdate never restores it, and setting true unlocks it,
    /// so an already-elapsed window reverts it on the next poll.
    /// </summary>
    public void ChangeBool(bool value)
    {
        currentValue = value;
        boolLocked = !value;
    }
    public void FakeUpdate(float currentTime)
    {
        if (currentTime >= (startTime + duration) && !boolLocked)
        {
            currentValue = initialValue;
        }
    }
}
