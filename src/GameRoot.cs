/// <summary>
/// Holds Initialize and Run methods, both with empty bodies.
/// </summary>
public class GameRoot
{
    public void Initialize()
    {
        
    }

    public void Run()
    {
        
    }
}
