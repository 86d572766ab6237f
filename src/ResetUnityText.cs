/*
 * On start, gives every mesh renderer on this object and its children one shared Unlit/Text
 * material using the first renderer's texture, sets each text mesh to a fixed size, then removes
 * itself.
 */
using UnityEngine;

public class ResetUnityText : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		
		MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
		
		// Only the first renderer's texture is copied, so all the text meshes are expected to
		// share one font texture.
		Material textMaterial = renderers[0].material;
		
		Material newMaterial = new Material(Shader.Find("Unlit/Text"));
		newMaterial.mainTexture = textMaterial.mainTexture;
		
		foreach(MeshRenderer renderer in renderers) {
			renderer.material = newMaterial;
			
			TextMesh textObj = renderer.GetComponent<TextMesh>();
			textObj.fontSize = 64;
			textObj.characterSize = .25f;
			textObj.transform.localScale = Vector3.one;
		}
		// Destroying the component means the reset runs once.
		Destroy(this);
	}
}
