/*
 * Unity component whose private method relays to BackFxChestAnim.FlashStartAnimEventCall.
 */
using UnityEngine;

public class callAnimEvebnt : MonoBehaviour
{
    void CallAnimEvent()
    {
        BackFxChestAnim.FlashStartAnimEventCall();
    }
}
