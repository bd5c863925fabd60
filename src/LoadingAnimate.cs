using UnityEngine;

/// <summary>
/// Holds the references for the loading screen's car animation.
/// </summary>
public class LoadingAnimate : MonoBehaviour
{
    public Loading loading;
    public RectTransform car;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
