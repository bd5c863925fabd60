using UnityEngine;
using DG.Tweening;

/// <summary>
/// Cycles the attached light through red, green and blue, then back again forever.
/// </summary>
public class LightChange : MonoBehaviour
{
    Light slight;
    // Use this for initialization
    void Start()
    {
        slight = GetComponent<Light>();
        Sequence seq = DOTween.Sequence();
        seq.Append(slight.DOColor(Color.red, .5f));
        seq.Append(slight.DOColor(Color.green, .5f));
        seq.Append(slight.DOColor(Color.blue, .5f));
        // Yoyo replays the whole sequence in reverse, so one full cycle takes 3 seconds out and 3
        // seconds back.
        seq.SetLoops(-1, LoopType.Yoyo);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
