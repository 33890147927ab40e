using UnityEngine;

/// <summary>
/// The handler receives the Tapper that raised it, so one handler can serve many tappers.
/// </summary>
public delegate void TapperHandler(Tapper tapper);
