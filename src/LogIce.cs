using UnityEngine;

// For Multi-Cut Water Level, where a log is encased in ice. 
public class LogIce : MonoBehaviour {
	private int numOfRemaniningCuts;	// remaining cuts, not log IDing cuts
	public Renderer[] iceLayers;
	private float[][] iceLayersStartingAlpha;

	// Use this for initialization
	void Start () {
		// One more cut than ice layers: each cut but the last fades one layer, and the last cut
		// leaves none.
		numOfRemaniningCuts = iceLayers.Length + 1;
		
		// save the initial alpha for each material for play-back purpose
		iceLayersStartingAlpha = new float[iceLayers.Length][];
		for(int layerIndex = 0; layerIndex < iceLayers.Length; ++layerIndex) {
			Renderer layer = iceLayers[layerIndex];
			float[] alpha = new float[layer.materials.Length];
			for(int i = 0; i < layer.materials.Length; ++i) {
				alpha[i] = layer.materials[i].color.a;
			}
			iceLayersStartingAlpha[layerIndex] = alpha;
		}
	}
	
	public int NumOfRemaniningCuts { get { return numOfRemaniningCuts; } }	
	
	public void Cut() {
		if(numOfRemaniningCuts > 0) {
			--numOfRemaniningCuts;
			if(numOfRemaniningCuts > 0) {
				// Layers fade from the end of the array, so with 3 layers the cuts fade indices 2,
				// 1, 0.
				ChangeAllMaterialsAlpha(iceLayers[numOfRemaniningCuts - 1].materials, 0.1f);
			} else {
				numOfRemaniningCuts = 0;
			}
		}
	}
	
	void ChangeAllMaterialsAlpha(Material[] mats, float alpha) {
		foreach(Material mat in mats) {
			Color col = mat.color;
			// The alpha argument is ignored; every material is set to 0.1.
			col.a = 0.1f;
			mat.color = col;
		}
	}
	
	/// <summary>
	/// alphas must have at least as many entries as mats, index for index.
	/// </summary>
	void ChangeAllMaterialsAlpha(Material[] mats, float[] alphas) {
		Color col = new Color();
		Material mat;
		for(int i = 0; i < mats.Length; ++i) {
			mat = mats[i];
			col = mat.color;
			col.a = alphas[i];
			mat.color = col;			
		}
	}
	
	// Reset the ice.
	public void PrepareForPlayBack() {
		for(int layerIndex = 0; layerIndex < iceLayers.Length; ++layerIndex) {
			Renderer layer = iceLayers[layerIndex];
			ChangeAllMaterialsAlpha(layer.materials, iceLayersStartingAlpha[layerIndex]);
		}
	}
	
	public void PlayBackCut() {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
