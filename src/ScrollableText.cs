/*
 * Appends coloured, width-wrapped lines to a UI Text and grows its height to fit them. Update
 * recomputes the characters per line and lines per rect from the rect size and font size. Append
 * splits a message into nowMessage at that width and wraps each piece in a colour tag. It then
 * adds the pieces to messages, resizes the rect to the larger of pageCount and the message count,
 * and appends the pieces to the text.
 */
using UnityEngine;

using UnityEngine.UI;

using System.Collections.Generic;
using System;

public class ScrollableText : MonoBehaviour
{
    public Text textCompoment;
    public int widthCharLimit = 0, pageCount = 10, heightLineCountLimit = 2;

    public Vector2 rectSize;
    public Scrollbar scrollbar;

    public List<string> messages = new List<string>();
    public List<string> nowMessage = new List<string>();

    public Vector2 fontSizeScale = Vector2.one;

    public string colorFormat = "<color={0}>{1}</color>";
    // Use this for initialization
    void Start()
    {
        ClearMessage();
    }

    // Update is called once per frame
    void Update()
    {
        CaculateLimitValues();
    }

    [ContextMenu("CaculateLimitValues")]
    private void CaculateLimitValues()
    {
        rectSize = textCompoment.rectTransform.rect.size;
        // For example, a 400-wide rect with font size 20 and x scale 1 allows 20 characters per
        // line. A rect narrower than one glyph gives 0, which turns wrapping off.
        widthCharLimit = (int) (rectSize.x / (textCompoment.fontSize * fontSizeScale.x));
        heightLineCountLimit = (int)(rectSize.y / (textCompoment.fontSize * fontSizeScale.y));
    }


    public float GetTargetHeight(int count)
    {
        return (count * (textCompoment.fontSize * fontSizeScale.y));
    }

    [ContextMenu("ClearMessage")]
    public void ClearMessage()
    {
        if (scrollbar!=null)
        {
            scrollbar.value = 1;
        }
        messages.Clear();
        nowMessage.Clear();
        textCompoment.text = string.Empty;
        // Even when empty, the text keeps a height of pageCount lines.
        textCompoment.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, GetTargetHeight(pageCount));
    }
    public void Append(string message)
    {
        Append(message, Color.white);
    }

    public void Append(string messageStr,Color targetColor)
    {
        splitMessage(messageStr, targetColor);
        // nowMessage holds only this call's lines, so messages grows by exactly those lines.
        messages.AddRange(nowMessage);

        textCompoment.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, GetTargetHeight(Mathf.Max(pageCount, messages.Count)));
        textCompoment.text += GetAddShowMessage();
    }

    public string GetAddShowMessage()
    {
        // The leading newline starts the new block on its own line. As a result, the text's first
        // line stays blank after ClearMessage.
        string output = "\n";
        for (int i = 0; i < nowMessage.Count; i++)
        {
            output += nowMessage[i];
            if (i != nowMessage.Count - 1)
            {
                output += "\n";
            }
        }
        return output;
    }

    public string GetColorHexString(Color32 targetColor)
    {
        return "#" + TenToHex(targetColor.r) + TenToHex(targetColor.g) +
            TenToHex(targetColor.b) + TenToHex(targetColor.a);
    }
    /// <summary>
    /// Builds two uppercase hex digits, low digit first. For example, 200 gives 200 % 16 = 8, then
    /// 200 / 16 = 12, which is C, so the result is C8.
    /// </summary>
    public string TenToHex(byte target)
    {
        int value = target;
        string chars = "0123456789ABCDEF";
        string hexstr = string.Empty + chars[value % 16];
        value = value / 16;
        hexstr = chars[value % 16] + hexstr;
        return hexstr;
    }

    List<string> splitMessage(string sourceStr , Color32 targetColor)
    {
        nowMessage.Clear();
        if (!string.IsNullOrEmpty(sourceStr))
        {
            string[] wordBreakSplit = sourceStr.Split('\n');

            for (int s = 0; s < wordBreakSplit.Length; s++)
            {
                // Trimming trailing whitespace means a blank line adds no entry.
                string line = wordBreakSplit[s].TrimEnd();
                bool isAddTab = false;
                // A zero limit (no width measured yet) keeps the line whole. E.g. 90 characters
                // at limit 40 give 40, then "    " + 40, then "    " + 10.
                while (widthCharLimit > 0 && line.Length > widthCharLimit)
                {
                    nowMessage.Add(GetStringLine(line.Substring(0, widthCharLimit), isAddTab));
                    isAddTab = true;
                    line = line.Substring(widthCharLimit);
                }
                if (line.Length > 0)
                {
                    nowMessage.Add( GetStringLine(line, isAddTab));
                }
            }
            if (nowMessage.Count > 0)
            {
                // Each line gets its own tag, with the hex as {0} and the text as {1}, so every
                // line holds a complete rich-text colour tag.
                string colorHex = GetColorHexString(targetColor);
                for (int i = 0; i < nowMessage.Count; i++)
                {
                    nowMessage[i] = string.Format(colorFormat, colorHex,  nowMessage[i]);
                }
            }
        }

        return nowMessage;
    }
    private static string GetStringLine(string current,bool addTab)
    {
        return (addTab ? "    "+current : current);
    }
}
