using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The handler receives the Tapper that raised it, so one handler can serve many tappers.
/// </summary>
public delegate void TapperHandler(Tapper tapper);

/// <summary>
/// The game's tap button: a Button that UIManager binds like any other.
/// </summary>
public class Tapper : Button
{
}
