/*
 * Static extension helpers for UI layout, text and textures; the methods are independent and share
 * no state.
 */
using UnityEngine;
using System.Text;
using System;

public static class MSExtentionMethos
{
    public static Rect getWorldRect(this RectTransform transform)
    {
        Vector2 _size = Vector2.Scale(transform.rect.size, transform.lossyScale);
        // Screen.height minus the y position makes y count down from the top of the screen, and
        // the size is scaled by lossyScale.
        Rect _rect = new Rect(transform.position.x, Screen.height - transform.position.y, _size.x, _size.y);
        // Shifts from the pivot to the top-left corner: width 100 with pivot x 0.5 moves x left by
        // 50, and pivot y 1 leaves y unchanged.
        _rect.x -= (transform.pivot.x * _size.x); _rect.y -= ((1.0f - transform.pivot.y) * _size.y);
        return _rect;
    }

    public static string ToOrdinal(this long value)
    {
        string additionalChars = "th";
        long localValue = value % 100;
        // Returns only the suffix; tens 11 to 13 keep th, so 112 gives th and 23 gives rd.
        if (localValue < 11 || localValue > 13)
        {
            switch (localValue % 10)
            {
                case 1:
                    additionalChars = "st";
                    break;
                case 2:
                    additionalChars = "nd";
                    break;
                case 3:
                    additionalChars = "rd";
                    break;
            }
        }
        return additionalChars;
    }

    public static string  WrapText(this string sentence, int columnWidth)
    {
        string[] words = sentence.Split(' ');
        StringBuilder stringBuilder = new StringBuilder();
        string currentString = string.Empty;

        foreach (string s in words)
        {
            // The length includes the trailing space. Width 10 turns "aa bbb cccc" into "aa bbb "
            // and "cccc ". Long words are never split, and a long first word starts no empty line.
            if (currentString.Length > 0 && (currentString + s).Length > columnWidth)
            {
                stringBuilder.AppendLine(currentString);
                currentString = string.Empty;
            }
            currentString += string.Format("{0} ", s);
        }
        if (currentString.Length > 0)
        {
            stringBuilder.Append(currentString);
        }
        return stringBuilder.ToString();
    }



    /// <summary>
    /// Blends each later texture over the running result, writing into aBottom[0] in place and
    /// returning it; every texture must be readable and have at least as many pixels as the first.
    /// </summary>
    public static Texture2D AlphaBlend(this Texture2D[] aBottom)
    {
        Texture2D lBottom = aBottom[0];

        for (int i = 1; i < aBottom.Length; i++)
        {
        Color[] pixels = lBottom.GetPixels();
        Color[] bottompixels = aBottom[i].GetPixels();

        int len = pixels.Length;
        Color[] mixedcolor = new Color[len];

        for (int n = 0; n < len; n++)
        {
            Color pixel = pixels[n];
            Color bottompixel = bottompixels[n];

            float alpha1 = bottompixel.a;
            float alpha2 = 1.0f - bottompixel.a;
            // Over operator with aBottom[i] on top: a top alpha of 0.5 over an opaque pixel gives
            // 0.5 + 0.5 × 1 = 1.
            float alpha = alpha1 + alpha2 * pixel.a;

            // Both transparent: nothing is drawn over, so the base pixel stays.
            Color mix = alpha > 0 ? (bottompixel * alpha1 + pixel * pixel.a * alpha2) / alpha : pixel;
            mix.a = alpha;
            mixedcolor[n] = mix;
        }
        lBottom.SetPixels(mixedcolor);
        // Apply uploads the blended pixels to the GPU after every layer.
        lBottom.Apply(); }


        return lBottom;
    }


}
