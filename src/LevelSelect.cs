/*
 * Level select window. On Start it counts the level records in the game data, asks the list maker
 * for one icon per level, and fills each icon's number, stars and lock state. It also sets the
 * page count and opens on the page that holds the last chosen level. The arrow buttons step
 * pageSelect.nowPage within its range, and ButtonCheck dims an arrow at either end. Update watches
 * Page.nowPage and moves the active sprite between page-hint dots. Opening and closing run a UI
 * tween, and the base close waits until the hide tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using milaTor.Widget;

public class LevelSelect : GameWindowInterface
{
    /// <summary>
    /// 关卡放置器
    /// </summary>
    public LevelListMaker maker;
    /// <summary>
    /// 页面选择器
    /// </summary>
    public SelectType1 pageSelect;
    /// <summary>
    /// 左切换按钮
    /// </summary>
    public Button leftButton;
    /// <summary>
    /// 右切换按钮
    /// </summary>
    public Button rightButton;

    public UITween WindowAnim;
    public Image pageHintImage;
    public Sprite pageActivateSprite;
    public Sprite pageNoActivateSprite;
    public SelectType1 Page;
    int nowPageIndex = 0;
    public float offectx = 10;
    List<Image> pagelist = new List<Image>();

    // Use this for initialization
    void Start()
    {
        List<string> keys = new List<string>();
        // Key order matters, because keys[i] is paired with the i-th icon that MakeList returns.
        foreach (var key in GDEDataExtensions.GetKeysList<GameDataEditor.GDELevelDataData>())
        {
            GameDataEditor.GDELevelDataData lvData;
            Main.Sington().GetGameDate().TryGetCustom(key, out lvData);
            keys.Add(key);
        }
        Debug.Log("key length----" + keys.Count);
        // Example: 25 levels at 12 per page gives ceil(2.08) = 3 pages. The float cast stops the
        // division from truncating to 2.
        int maxpage = Mathf.CeilToInt(keys.Count / (float)maker.GetPageCountPer());
        pageSelect.maxPage = maxpage;
        // The window opens on the page that holds the level last stored in user data.
        pageSelect.nowPage = maker.GetLevelPage(Main.Sington().GetUserData().nowlevel);
        List<GameObject> list = maker.MakeList(keys.Count);
        for (int i = 0; i < list.Count; i++)
        {
            GameDataEditor.GDELevelDataData lvData = null;
            Main.Sington().GetGameDate().TryGetCustom(keys[i], out lvData);
            // The level number is parsed from the key after its first five characters. For
            // example, key "level12" gives 12, the same form that Main.GetLevelDataKey builds.
            list[i].GetComponent<LevelIcon>().level = int.Parse(lvData.Key.Remove(0, 5));
            list[i].GetComponent<LevelIcon>().starCount = lvData.nowStars;
            if (!lvData.isunlock)
            {
                list[i].GetComponent<LevelIcon>().SetLock();
            }
            else
            {
                list[i].GetComponent<LevelIcon>().SetUnLock();
            }

        }
        CreatePageHint();
        leftButton.onClick.AddListener(LeftButtonClick);
        rightButton.onClick.AddListener(RightButtonClick);
        ButtonCheck();
    }

    public override void OpenWindow()
    {
        // Listeners are cleared so a close callback left over from an earlier hide cannot fire
        // after the window reopens.
        WindowAnim.TweenOverEvent.RemoveAllListeners();
        base.OpenWindow();
        WindowAnim.SetShow();
        WindowAnim.Show();
    }

    public override void CloseWindow()
    {
        WindowAnim.TweenOverEvent.RemoveAllListeners();

        // The base close runs only when the hide tween ends, so the window stays on screen while
        // it animates out.
        WindowAnim.TweenOverEvent.AddListener(() => { base.CloseWindow(); });
        WindowAnim.Hide();
    }

    public void Back()
    {
        CloseWindow();
    }
    public void CreatePageHint()
    {
        pagelist.Add(pageHintImage);
        // The first hint image is reused for page 0. Each clone is placed offectx further along x,
        // so there is one dot per page of Page.maxPage.
        for (int i = 1; i < Page.maxPage; i++)
        {
            Image im = GameObject.Instantiate(pageHintImage.gameObject).GetComponent<Image>();
            im.transform.parent = pageHintImage.transform.parent;
            Vector3 pos = pageHintImage.GetComponent<RectTransform>().anchoredPosition;
            im.GetComponent<RectTransform>().localScale = Vector3.one;
            pos.x = pos.x + offectx * i;
            im.GetComponent<RectTransform>().anchoredPosition = pos;
            pagelist.Add(im);
        }
        pagelist[nowPageIndex].sprite = pageActivateSprite;
        pagelist[nowPageIndex].SetNativeSize();
    }
    // Update is called once per frame
    void Update()
    {
        // The page is polled every frame, so the dots follow any change to Page.nowPage, not only
        // changes made by the arrows.
        if (nowPageIndex != Page.nowPage)
        {
            pagelist[nowPageIndex].sprite = pageNoActivateSprite;
            pagelist[nowPageIndex].SetNativeSize();
            nowPageIndex = Page.nowPage;
            pagelist[nowPageIndex].sprite = pageActivateSprite;
            pagelist[nowPageIndex].SetNativeSize();
        }
    }

    public void LeftButtonClick()
    {
        Debug.Log("clicked");
        // Pages are zero-based. Left stops at 0 and right stops at maxPage - 1.
        if (pageSelect.nowPage <= 0)
        {
            return;
        }
        pageSelect.nowPage -= 1;
        ButtonCheck();
    }

    public void RightButtonClick()
    {
        Debug.Log("clickedfff");

        if (pageSelect.nowPage >= pageSelect.maxPage - 1)
        {
            return;
        }
        pageSelect.nowPage += 1;
        ButtonCheck();
    }

    public void ButtonCheck()
    {
        // Black marks an arrow that cannot move further. White means another page exists in that
        // direction.
        if (pageSelect.nowPage < pageSelect.maxPage - 1)
        {
            rightButton.GetComponent<Image>().color = Color.white;
        }
        else
        {
            rightButton.GetComponent<Image>().color = Color.black;
        }
        if (pageSelect.nowPage == 0)
        {
            leftButton.GetComponent<Image>().color = Color.black;
        }
        else
        {
            leftButton.GetComponent<Image>().color = Color.white;
        }
    }
}
