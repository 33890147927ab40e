using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Motion object.
/// </summary>
public class MotionObject
{
	/// <summary>
	/// The object transform.
	/// </summary>
	public RectTransform ObjectTransform;
	/// <summary>
	/// The object text.
	/// </summary>
	public Text ObjectText;
	
	public Image ObjectImage;

	/// <summary>
	/// The start position.
	/// </summary>
	public Vector2 StartPosition;
	/// <summary>
	/// The start scale.
	/// </summary>
	public Vector3 StartScale;
	/// <summary>
	/// The start size.
	/// </summary>
	public Vector2 StartSize;
	/// <summary>
	/// The start rotation.
	/// </summary>
	public Vector3 StartRotation;
	/// <summary>
	/// The start image color.
	/// </summary>
	public Color StartImageColor;
	/// <summary>
	/// The start text color.
	/// </summary>
	public Color StartTextColor;

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		if (ObjectTransform != null)
		{
			StartPosition = ObjectTransform.anchoredPosition;
			StartScale = ObjectTransform.localScale;
			// World rotation, matching how RotateBy writes it back.
			StartRotation = ObjectTransform.rotation.eulerAngles;
			StartSize = ObjectTransform.sizeDelta;
		}

		if (ObjectImage != null)
		{
			StartImageColor = ObjectImage.color;
		}

		if (ObjectText != null)
		{
			StartTextColor = ObjectText.color;
		}
	}
}
