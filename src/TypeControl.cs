/// <summary>
/// Control schemes: Classic, Hybrid or Steering.
/// </summary>
public enum TypeControl
{
    Classic,
    Hybrid,
    Steering
}
