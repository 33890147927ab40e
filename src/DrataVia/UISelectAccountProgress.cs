/*
 * Holds two serialized button references without binding them. OnSpawn and Start are empty, and
 * OnUpdateAcc only writes a log line.
 */
namespace DrataVia
{
using System;
using UnityEngine;
using UnityEngine.UI;

public class UISelectAccountProgress : BaseUI
{
    [SerializeField] Button _button1GP;
    [SerializeField] Button _button2Guest;

    protected override void OnSpawn()
    {
    }

    void OnUpdateAcc(object sender, EventArgs e)
    {
        Debug.Log("TEST");
    }

    void Start()
    {
    }
}
}
