/*
 * Page indicator dots. Shortly after Start it builds one Image per page of the linked PageSelect
 * and lays them out at a fixed step from positionOffset. Every frame it gives the current page's
 * dot choosePoint and every other dot noChoosePoint. When freashPositionInRuntime is set, the
 * layout is also redone every frame, so spacing changes take effect while running.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PagePoint1 : MonoBehaviour
{
    public Sprite choosePoint;
    public Sprite noChoosePoint;
    public float xDistance = 10;
    public float yDistance = 0;
    public Vector2 positionOffset;
    public PageSelect selector;
    public bool freashPositionInRuntime = false;
    public List<Image> points = new List<Image>();
    // Use this for initialization
    void Start()
    {
        points.Clear();
        // Creation is delayed 0.1 s. Until then points is empty and FreashPoint does nothing.
        Invoke("Creat", 0.1f);
    }

    public void Creat()
    {
        // Dots from an earlier call are destroyed before rebuilding. The list itself is not
        // cleared here, so new dots are appended after the old entries.
        for (int i = 0; i < points.Count; i++)
        {
            if (points[i] != null)
            {
                Destroy(points[i].gameObject);
            }
        }
        for (int i = 0; i < selector.maxPage; i++)
        {
            GameObject go = new GameObject();
            Image im = go.AddComponent<Image>();
            // The size starts at zero until SetNativeSize in FreashPoint sizes the dot to its
            // sprite.
            im.rectTransform.sizeDelta = Vector2.zero;
            go.name = "point" + i;
            go.transform.SetParent(transform);
            go.transform.localScale = Vector3.one;
            points.Add(go.GetComponent<Image>());
        }
        FreashPosition();
    }

    void FreashPosition()
    {
        for (int i = 0; i < points.Count; i++)
        {
            // Example: xDistance 10, yDistance 0 and offset (5, 0) place the dots at x 5, 15, 25.
            points[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(i * xDistance, i * yDistance) + positionOffset; ;
        }
    }

    void FreashPoint()
    {
        if (points.Count != 0)
        {
            for (int i = 0; i < points.Count; i++)
            {
                points[i].sprite = noChoosePoint;
                points[i].SetNativeSize();
            }
            points[selector.nowPage].sprite = choosePoint;
            points[selector.nowPage].SetNativeSize();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (freashPositionInRuntime)
        {
            FreashPosition();
        }
        FreashPoint();
    }
}
