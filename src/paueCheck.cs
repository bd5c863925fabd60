using UnityEngine;

/// <summary>
/// Holds button references for the inspector; no behaviour here.
/// </summary>
public class paueCheck : MonoBehaviour
{
    public GameObject exitButton;
    public GameObject menuButton;
    public GameObject retryButton;
    public GameObject continuButton;
    // Use this for initialization
    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {
    }
}
