using UnityEngine;
using System.Collections.Generic;

public class UiAnimationSpriteData : MonoBehaviour {
    /// <summary>
    /// Sprites assigned in the inspector; nothing in this class reads them.
    /// </summary>
    public List<Sprite> spriteList = new List<Sprite>();

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
