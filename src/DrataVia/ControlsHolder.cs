/*
 * Hands out the rotate and move controls by looking up the IControlRotate and IControlMove
 * components on two transforms set in the inspector.
 */
using UnityEngine;

namespace DrataVia
{
    public class ControlsHolder : MonoBehaviour
    {
        [SerializeField] private Transform rotateControl;
        [SerializeField] private Transform moveControl;

        public IControlRotate GetRotateControl()
        {
            return rotateControl.GetComponent<IControlRotate>();
        }

        public IControlMove GetMoveControl()
        {
            return moveControl.GetComponent<IControlMove>();
        }
    }
}
