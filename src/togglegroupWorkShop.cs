/*
 * Makes a tapped workshop toggle play its "Pressed" trigger while every other toggle plays
 * "Toggle". On Start it hooks the Tapper click and appends the Animator of every object tagged
 * "toggleworkshop" to toggleGroup, on top of any entries set in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class togglegroupWorkShop : MonoBehaviour
{
    private static int counter = 0;
    public List<Animator> toggleGroup; //Группа тоглов
    private Animator thisAnim; //Аниматор на объекте
    private Tapper thisButton; //Кнопка на которую нажимаем

    void Start()
    {
        thisButton = gameObject.GetComponent<Tapper>();

        thisButton.onClick.AddListener(() => { HideAndGo(); });

        GameObject[] ToggleGroupWorkShop = GameObject.FindGameObjectsWithTag("toggleworkshop");
        // Entries are appended, so an Animator already listed in the Inspector ends up listed
        // twice.
        foreach (GameObject current in ToggleGroupWorkShop)
        {
            Animator curAnim = current.GetComponent<Animator>();
            toggleGroup.Add(curAnim);
        }
        thisAnim = gameObject.GetComponent<Animator>();
    }
    public void HideAndGo()
    {
        foreach (Animator anim in toggleGroup)
            if (anim != thisAnim)
                anim.SetTrigger("Toggle");
        thisAnim.SetTrigger("Pressed");
    }

    /// <summary>
    /// Does the same as HideAndGo without setting Pressed on this object's Animator.
    /// </summary>
    public void RecheckAndHide()
    {
        foreach (Animator anim in toggleGroup)
            if (anim != thisAnim)
                anim.SetTrigger("Toggle");
    }
}
