using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows progressively worse cracks on the table as damage accumulates.
/// </summary>
public class GUI_TableCracks : MonoBehaviour {
	
	public GameObject CrackPlane;
	public Texture Cracks01;
	public Texture Cracks02;
	public Texture Cracks03;
	public Texture Cracks04;
	
	public static GUI_TableCracks Instance;
	
	private int DamageCount = 0;
	
    private void Awake() {
        Instance = GameObject.Find("/GlobalScripts").GetComponent<GUI_TableCracks>();
    }
		
	// Use this for initialization
	void Start () {
			// Fading to zero alpha with zero time hides the plane immediately, before any damage.
			iTween.FadeTo(CrackPlane, iTween.Hash("alpha", 0, "time" , 0));
	}
	
	public void AddTableDamage(){
		// The first hit fades the plane in with its current texture, hits 2 and 3 swap textures,
		// and from the fourth hit on Cracks04 is applied each time.
		DamageCount++;

		if (DamageCount == 1) {
			StartCoroutine(ShowCrack01());
		}

		else if (DamageCount == 2) {
			StartCoroutine(ShowCrack02());
		}
		
		else if (DamageCount == 3) {
			StartCoroutine(ShowCrack03());
		}

		else if (DamageCount >= 4) {
			StartCoroutine(ShowCrack04());
		}
	}
	
	
	IEnumerator ShowCrack01(){
		// Each change waits 0.2 s after the damage call.
		yield return new WaitForSeconds(0.2f);     
		iTween.FadeTo(CrackPlane, iTween.Hash("alpha", 0.9f, "time" , 0));
	}
	
	IEnumerator ShowCrack02(){
		yield return new WaitForSeconds(0.2f);     
		CrackPlane.renderer.material.mainTexture = Cracks02;
	}
	
	IEnumerator ShowCrack03(){
		yield return new WaitForSeconds(0.2f);   
		CrackPlane.renderer.material.mainTexture = Cracks03;
	}
	
	IEnumerator ShowCrack04(){
		yield return new WaitForSeconds(0.2f);   
		CrackPlane.renderer.material.mainTexture = Cracks04;
	}
}
