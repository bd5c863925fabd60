/*
 * Pulses this renderer's own material colour toward half white, alpha included, and back again
 * without end. It draws a red gizmo sphere in the editor while the static show flag is true.
 */
using UnityEngine;
using DG.Tweening;

public class Pai : MonoBehaviour {
    static bool show = true;
    public Material mat;
	// Use this for initialization
	void Start () {
        mat = GetComponent<Renderer>().material;
        mat.DOColor(Color.white * 0.5f, .8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDrawGizmos()
    {
        if (show)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(this.transform.position, 5);
        }
    }
}
