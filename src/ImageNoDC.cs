/*
 * An Image that draws nothing: its material, sprites and mesh are emptied.
 */
using UnityEngine.UI;

public class ImageNoDC : Image
{
	protected override void Start()
	{
		material = null;
		overrideSprite = null;
		sprite = null;
	}

	protected override void UpdateMaterial()
	{
	}

	protected override void OnPopulateMesh(VertexHelper toFill)
	{
	}
}
