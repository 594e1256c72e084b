/*
 * Holds a daily task's number and claimed flag; both properties simply read and write their
 * backing fields.
 */
using UnityEngine;

public class DailyTaskData
{
    int _number;

    public int number
    {
        get => _number;
        set
        {
            _number = value;
        }
    }

    bool _isClaimed;

    public bool isClaimed
    {
        get => _isClaimed;
        set
        {
            _isClaimed = value;
        }
    }
}
