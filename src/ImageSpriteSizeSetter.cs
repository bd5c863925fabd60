/*
 * Keeps a UI Image sized to its sprite, either at the sprite's native size or shrunk evenly to fit
 * inside viewSize. Update calls CaculateSize again when the sprite differs from preSprite. It also
 * does so when native sizing is off and the rect no longer matches targetSize. SetSprite resizes
 * at once while the component is enabled. Reset and GetTargetComponent cache the Image and take
 * its current size as viewSize.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;

public class ImageSpriteSizeSetter : MonoBehaviour
{
    [SerializeField]
    private Image _view;
    public Image view
    {
        get
        {
            if (_view == null)
            {
                GetTargetComponent();
            }
            return _view;
        }
    }
    public RectTransform rectTransform
    {
        get
        {
            if (view != null)
            {
                return view.rectTransform;
            }

            // Without an Image, this falls back to this object's transform, which is null when it
            // is not a RectTransform.
            return transform as RectTransform;
        }
    }

    [ReadOnly]
    [SerializeField]
    Sprite preSprite;

    public Vector2 viewSize = new Vector2(96, 96);
    public bool setNativeSize = true;

    [ReadOnly]
    [SerializeField]
    Vector2 targetSize = Vector2.one * 100;

    [ReadOnly]
    [SerializeField]
    Vector3 sizeScale = Vector2.one;

    [ReadOnly]
    [SerializeField]
    Vector2 sourceSize = Vector2.one * 100;

    void Reset()
    {
        GetTargetComponent();
    }


    void GetTargetComponent()
    {
        _view = GetComponent<Image>();
        if (_view != null)
            UpdateViewSizeize();
    }

    public void OnEnable()
    {
        if (view != null)
            preSprite = view.sprite;
    }

    void Awake()
    {
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (view != null)
        {
            // The inner if has no braces, so a changed sprite goes straight to CaculateSize. An
            // unchanged one is resized only when native sizing is off and the whole-number rect
            // size differs from targetSize.
            if (preSprite == view.sprite)
                if (setNativeSize || (int)view.rectTransform.rect.size.x == (int)targetSize.x && (int)view.rectTransform.rect.size.y == (int)targetSize.y)
                {
                    return;
                }
            CaculateSize();
        }
    }

    public void SetSprite(Sprite targetSprite)
    {
        view.sprite = targetSprite;
        if (this.enabled)
        {
            CaculateSize();
        }
    }

    [ContextMenu("CaculateSize")]
    public void CaculateSize()
    {
        if (view == null)
        {
            return;
        }
        // Recording the sprite first stops Update from resizing again for the same sprite.
        preSprite = view.sprite;

        // Native size is applied first so that sourceSize below is the sprite's own size.
        view.SetNativeSize();
        //不需要计算尺寸
        if (setNativeSize)
        {
            return;
        }

        sourceSize = view.rectTransform.rect.size;

        sizeScale = new Vector3(viewSize.x / sourceSize.x, viewSize.y / sourceSize.y, 0);
        // Including 1 in the minimum means sprites are only shrunk, never enlarged. With viewSize
        // 100x100, a 200x100 sprite gets scales 0.5 and 1, so 0.5 and a target of 100x50, while a
        // 50x40 sprite keeps 50x40.
        float scale = Mathf.Min(new float[] { 1, sizeScale.x, sizeScale.y });
        // z keeps the scale that was actually used.
        sizeScale.z = scale;

        targetSize = new Vector2(Mathf.CeilToInt(sourceSize.x * scale), Mathf.CeilToInt(sourceSize.y * scale));

        view.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, targetSize.x);
        view.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, targetSize.y);

    }

    [ContextMenu("UpdateViewSizeize")]
    public void UpdateViewSizeize()
    {
        if (view == null)
        {
            return;
        }
        viewSize = view.rectTransform.rect.size;
    }
}
