using UnityEngine;
using DG.Tweening;

public class MaterialColorBlink : MonoBehaviour {

	Material material;
    public float time=1;
    public Color startColor = Color.white;
    public Color endColor = Color.clear;

    // Use this for initialization
    void Start () {
	
	    // The material accessor gives this renderer its own instance, so renderers sharing the
	    // material do not blink.
	    material = GetComponent<MeshRenderer>().material;
	    material.SetColor("_TintColor", startColor);
        // Tweens _TintColor from startColor to endColor and back over time seconds each way, for
        // 10000 loops.
        material.DOColor(endColor, "_TintColor", time).SetLoops(10000, LoopType.Yoyo);
    }
	
}
