using UnityEngine;

public static class STools
{
    /// <summary>
    /// Android dp to pixels at the screen's dpi, rounded. For example, 90 dp at 320 dpi is 180 px.
    /// </summary>
    public static int dip2px(float dp)
    {
        return Mathf.RoundToInt(dp * Screen.dpi / 160f);
    }
}
