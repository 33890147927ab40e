/*
 * Bit flags for the allowed movement axes: Both is 0x01 | 0x02, which is 3.
 */
using System;

namespace CnControls
{
    [Flags]
    public enum ControlMovementDirection
    {
        Horizontal = 0x01,
        Vertical = 0x02,
        Both = Horizontal | Vertical
    }
}
