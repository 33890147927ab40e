/*
 * Plays chest background and flash animations. Each live instance hooks FlashStart to the static
 * FlashStartAnimEvent, so one FlashStartAnimEventCall fires the Flash trigger on both animators of
 * every instance. StartFase1 waits Delay seconds and triggers "fase1" only if Back is active then.
 * StartFase2 triggers "fase2" at once.
 */
using System.Collections;
using UnityEngine;

public class BackFxChestAnim : MonoBehaviour {
	public delegate void FlashStartAnim();
	public static event FlashStartAnim FlashStartAnimEvent = () => { };
	public GameObject Back;
	public Animator flash1;
	public Animator flash2;
	public float Delay;

	private int FlashID;
	private int FaseBackAnim1;
	private int FaseBackAnim2;

	public static void FlashStartAnimEventCall() {
		if (FlashStartAnimEvent != null) {
			FlashStartAnimEvent();
		}
	}

	public void StartFase1() {
		StartCoroutine(Fase1Delay());
	}

	public void StartFase2() {
		var animator = Back.GetComponent<Animator>();
		animator.SetTrigger("fase2");
	}

	private IEnumerator Fase1Delay() {
		yield return new WaitForSeconds(Delay);
		var backTestAnim = Back.GetComponent<Animator>();
		if (backTestAnim.gameObject.activeSelf) {
			backTestAnim.SetTrigger("fase1");
		}
	}

	void FlashStart() {
		flash1.SetTrigger(FlashID);
		flash2.SetTrigger(FlashID);
	}

	void Start() {
		// The hash is stored before subscribing, so FlashStart never runs with an unset ID.
		FlashID = Animator.StringToHash("Flash");
		FaseBackAnim1 = Animator.StringToHash("fase1");
		FlashStartAnimEvent += FlashStart;
	}

	private void OnDestroy() {
		FlashStartAnimEvent -= FlashStart;
	}
}
