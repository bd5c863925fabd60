/*
 * Holds inspector data for working with a Curvy spline: a target point, a segment, a nearest TF
 * value and a list of TF entries. Start and Update are empty, so nothing is computed at runtime.
 */
using UnityEngine;
using FluffyUnderware.Curvy;
using System.Collections.Generic;

public class CurvySplineAdapterTestDemo : MonoBehaviour {

	public CurvySpline spline;
	public Transform targetPoint;
	public CurvySplineSegment segmentPoint;
	public float nearstTf;
    public List<TFState> tfpoints = new List<TFState>();

    [System.Serializable]
    public class TFState {
        public CurvySplineSegment seg;
        [Range(0, 1)]
        public float _tf;
        [Range(0,0.1f)]
        public float step;
        public float  tf {
            get {
                if (seg != null)
                {
                    // With a segment assigned, _tf is ignored and the value is the segment's
                    // Distance over its spline's Length; for example, 5 over 20 gives 0.25.
                    return  seg.Distance / seg.Spline.Length;
                }
                else {
                    return _tf;
                }
            }
        }
    }


	Vector3 tempVector=Vector3.zero;

	public int pointCount=8;
	public Vector3 nearstPoint=Vector3.zero;
	// Use this for initialization
	void Start () {
		
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
