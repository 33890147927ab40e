/*
 * Holds a ping text field; Init enables the component, and OnTick has an empty body.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPing : BaseUIBehaviour
{
    [SerializeField] private Text textPing;

    public void Init()
    {
        Enable();
    }

    private void OnTick(object sender, EventArgs e)
    {
    }
}
