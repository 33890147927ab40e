/*
 * Asset holding a gold timer period, a list of ship ids, and a counter that is copied into a
 * static field so it can be read without a reference to the asset.
 */
using UnityEngine;
using DrataVia;


[System.Serializable]
public class UIStartCounter : ScriptableObject
{
    [Header("Timers")]
    public int GoldTimerPeriod;

    /// <summary>
    /// Shared by every instance; whichever asset last ran SetCounter or ResetCounter sets it.
    /// </summary>
    public static int startCounter;
    public int _startCounter;
    public int[] VipShips;

    public void SetTimerGold()
    {
    }

    public void SetCounter(int i)
    {
        // Each call adds one to the count and copies the result into the static field.
        _startCounter = _startCounter + 1;
        startCounter = _startCounter;
    }

    public void ResetCounter()
    {
        _startCounter = 0;
        startCounter = _startCounter;
    }

    private void Awake()
    {
    }

    private void OnDisable()
    {
    }

    private void OnEnable()
    {
    }
    private void OnDestroy()
    {
    }
}
