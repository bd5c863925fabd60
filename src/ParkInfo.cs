/*
 * Shows parking progress as the fill amount, from 0 to 1, of a filled Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkInfo : MonoBehaviour
{
    public Image bar;
    // Use this for initialization
    void Start()
    {

    }

    public void SetBar(float t)
    {
        bar.fillAmount = t;
    }
}
