/// <summary>
/// A UI behaviour that sits in the scene (not made by Boot), switched with Enable/Disable/SetEnabled.
/// </summary>
public class BaseUIBehaviour : BaseBehaviour
{
}
