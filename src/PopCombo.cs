/*
 * A pooled combo pop that picks a material for the combo count, grows, rises and fades. After 1.5
 * s it returns itself to its pool, or is destroyed if InitPool was never called.
 */
using UnityEngine;
using System.Collections;

public class PopCombo : MonoBehaviour
{
	public GameObject pop;
	public Material[] comboMaterials;

	private GameObjectPool gameObjPool;
	private bool isStarted = false;

	public void InitPool(GameObjectPool gameObjPool)
	{
		this.gameObjPool = gameObjPool;
	}

	void OnEnable()
	{
		// OnEnable runs before Start on first activation, so this flag keeps Run from starting
		// twice; later activations from the pool restart it here.
		if(isStarted)
			StartCoroutine(Run());
	}

	// Use this for initialization
	void Start ()
	{
		isStarted = true;
		pop.renderer.material.color = Color.white;

		StartCoroutine(Run());
	}
	
	public void SetComboNum(int comboNum)
	{
		// Combo n uses index n-2, so combo 2 uses index 0; counts past the array reuse the last
		// material, and counts below 2 leave it unchanged. With four materials, combo 5 and combo
		// 9 both use index 3.
		if(comboNum >= 2 && comboNum <= comboMaterials.Length+1)
		{
			pop.renderer.material = comboMaterials[comboNum - 2];
		}
		else if(comboNum > comboMaterials.Length+1)
		{
			pop.renderer.material = comboMaterials[comboMaterials.Length - 1];
		}
	}
	
	IEnumerator Run()
	{
		pop.renderer.material.color = Color.white;
		pop.transform.localScale = Vector3.zero;
		pop.transform.localPosition = Vector3.zero;
		iTween.ScaleTo(pop, iTween.Hash(
										"time", 0.3f,
										"ignoretimescale", true,
										"scale", new Vector3(2.5f,2.5f,2.5f),
										"oncomplete", "Fadeout",
										"oncompletetarget", this.gameObject,
										"easetype", iTween.EaseType.easeOutBack));
		iTween.MoveBy(pop, iTween.Hash(
										"time", 1.5f,
										"islocal", true,
										"ignoretimescale", true,
										"y", 0.35f,
										"easetype", iTween.EaseType.linear));
		
		float startTime = Time.time;
		// The wait counts scaled Time.time, while the tweens ignore time scale.
		while((Time.time - startTime) < 1.5f)
		{
			yield return null;
		}
		if(gameObjPool == null)
			Destroy(transform.gameObject);
		else
			gameObjPool.Release(gameObject);
	}
	
	void Fadeout()
	{
		iTween.FadeTo(pop, iTween.Hash(
										"time", 1f,
										"alpha", 0f,
										"ignoretimescale", true
										));
	}
}
