/*
 * Shows or hides a level and start-game UI panel, and exposes the instance that ran Start last
 * through a static accessor. When UITweens are assigned, showing and hiding drive every one of
 * them; with none, the panel is shown or hidden by setting its scale to one or zero. isShow
 * records the last call.
 */
using UnityEngine;


//关卡和开始游戏的UI
public class LevelAndScenePanelControl : MonoBehaviour
{
    public bool isShow = false;
    static private LevelAndScenePanelControl _instance;

    static public   LevelAndScenePanelControl instance{
        get {
            return _instance;
        }
    }
    
    
    public milaTor.Widget.UITween[] uitween;
    void Start()
    {
        // instance stays null until Start runs, so earlier callers get null.
        _instance = this;
        isShow = false;
    }

    [ContextMenu("Show")]
    public void Show()
    {
        Debug.Log(gameObject + "Show " + Time.time);
        isShow = true;

        if (uitween.Length > 0)
        {
            for (int i = 0; i < uitween.Length; i++)
            {
                uitween[i].Show();
            }
        }
        else
        {
            this.transform.localScale = Vector3.one;
        }
    }

    [ContextMenu("Hide")]
    public void Hide()
    {
        Debug.Log(gameObject + "Hide " + Time.time);
        isShow = false;

        if (uitween.Length > 0)
        {
            for (int i = 0; i < uitween.Length; i++)
            {
                uitween[i].Hide();
            }
        }
        else
        {
            this.transform.localScale = Vector3.zero;
        }
    }
}
