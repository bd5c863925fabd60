/*
 * Shows the player's money in a text and keeps it current by polling the user data every checkTime
 * seconds of real time instead of every frame. A change plays through a TextChangeAnimation, added
 * to the text's object the first time it is needed, while enabling the object writes the value
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coins : MonoBehaviour
{
    public Text text;
    //框架界面上所显示的金币数
    float nowTime;
    int nowMoney;
    public float checkTime = 0.5f;
    TextChangeAnimation textAnim;
    // Use this for initialization
    void Start()
    {
        nowTime = Time.realtimeSinceStartup;
    }

    void OnEnable()
    {
        nowMoney = Main.Sington().GetUserData().money;
        text.text = string.Empty + nowMoney;
    }

    void FreashCoins()
    {
        int newMoeny = Main.Sington().GetUserData().money;

        if (newMoeny == nowMoney)
            return;

        nowMoney = newMoeny;
        if (!textAnim) {
            textAnim = text.gameObject.AddComponent<TextChangeAnimation>();
        }
        textAnim.ChangeNum(nowMoney);
    }

    public void OnShop()
    {
        GameWindowInterface.OpenWindow(GameWindow.Shop);
    }

    // Update is called once per frame
    void Update()
    {
        if (nowTime + checkTime < Time.realtimeSinceStartup)
        {
            nowTime = Time.realtimeSinceStartup;
            FreashCoins();
        }
    }
}
