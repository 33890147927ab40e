/// <summary>
/// Where resources load from: bundles or editor assets.
/// </summary>
public enum TypeResources
{
    Bundles,
    EditorAssets
}
