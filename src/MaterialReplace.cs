/*
 * Swaps materials on the renderers found by the attached selector. Each entry in oldMaterials is
 * replaced by the newMaterials entry at the same index.
 */
using UnityEngine;
using System.Collections.Generic;
[RequireComponent (typeof(SelectorRendererCondition))]
public class MaterialReplace : MonoBehaviour {

    public SelectorRendererCondition selector;

    public List<Material> oldMaterials =new List<Material>();
    public List<Material> newMaterials=new List<Material>();

    void Reset() {
        selector = gameObject.GetComponent<SelectorRendererCondition>();
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    [ContextMenu("Replace")]
    public void Replace() {
        List<Component> list = selector.targetSelector.results;
        for (int i=0;i< list.Count;i++)
        {
            Renderer current= list[i] as Renderer;
            // The sharedMaterials getter returns a copy, so the edited array must be assigned
            // back, as done below.
            Material[] materials = current.sharedMaterials;
            for (int j = 0; j < oldMaterials.Count; j++)
            {
                // Pairs are applied in list order, so a material produced by an earlier pair can
                // be replaced again by a later one.
                ReplaceMaterial(ref materials, oldMaterials[j], newMaterials[j]);
            }
            current.sharedMaterials = materials;
        }

    }


    public void ReplaceMaterial(ref Material[] array, Material oldMaterial, Material newMaterial) {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == oldMaterial)
            {
                array[i] = newMaterial;
            }
        }
    }

}
