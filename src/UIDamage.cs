/*
 * Damage flash overlay. ShowDamage starts a coroutine that sets every image to red at the given
 * alpha and fades it to transparent, and Reset clears all images to transparent black.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIDamage: MonoBehaviour
{
    [SerializeField]
    private Image[] _images;
	
	private Canvas _canvas;
	
	void Awake()
	{
		_canvas = this.GetComponent<Canvas>();
	}
	
    public void ShowDamage(float normilizedPower = 0.5f)
    {
        // Each call starts its own coroutine, so overlapping flashes all write to the images on
        // the same frames.
        StartCoroutine(DamageCoroutine(normilizedPower));
    }

    private IEnumerator DamageCoroutine(float normilizedPower)
    {
        float dt = 0;
        float tm = Time.time;
		
		Color clFrom = Color.red;
		clFrom.a = normilizedPower;
		Color clTo = Color.red;
		clTo.a = 0.0f;
		
        while (dt < 1.0f)
        {
            // The fade lasts 0.2 seconds of game time; dt passes 1 on the last frame and
            // Color.Lerp clamps it, so the last color written is fully transparent red.
            dt = (Time.time - tm) / 0.2f;
            var col = Color.Lerp(clFrom, clTo, dt);
            for (int i = 0; i < _images.Length; i++)
                _images[i].color = col;

            yield return null;
        }
    }
	
	public void Reset()
	{
		 for (int i = 0; i < _images.Length; i++)
                _images[i].color = new Color(0,0,0,0);
	}
}
