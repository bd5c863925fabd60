/*
 * Picks one of several preset map images by the current scene number and copies its sprite and
 * size onto a shared map image and its parent. The preset's negated anchored position becomes the
 * centre offset of either the minimap or the map-select component, depending on isMiniMap.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChangeMiniMap : MonoBehaviour {

	// Use this for initialization
	public Image[] maps;
    public RectTransform mapParent;
    public Image map;
    public MapSelectCreater mapSelectCreater;
    public MiniMap miniMap;
    public bool isMiniMap = true;
	void Awake () 
	{ 
        print(Main.Sington().GetUserData().nowScene);
        // Drops the first five characters of the scene name and parses the rest, so "scene2"
        // yields 2; a remainder that is not a number throws.
        SetMap(int.Parse(Main.Sington().GetUserData().nowScene.Remove(0,5)));
	}
	
 
    
    public void SetMap(int _map)
    {//_map=scene几
        // The scene number is 1-based, so scene 1 selects maps[0]; a number outside the array
        // makes the sizeDelta line below throw.
        _map--;
        for(int i=0;i< maps.Length;i++)
        {
            if(i==_map)
            {
                map.sprite = maps[i].sprite;
                map.rectTransform.sizeDelta= maps[i].rectTransform.sizeDelta;
                if (isMiniMap)
                {
                    miniMap.centeroffset = -maps[i].rectTransform.anchoredPosition;
                }
                else
                {
                    mapSelectCreater.centeroffset = -maps[i].rectTransform.anchoredPosition;
                }
                
            }
             
        }
       
        mapParent.sizeDelta = maps[_map].rectTransform.sizeDelta ;
    }
 
}
