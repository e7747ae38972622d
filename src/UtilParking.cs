/*
 * Static helpers for material alpha, angle wrapping, time formatting and opening links.
 */
using UnityEngine;

public static class UtilParking
{
    public static void SetAlpha(GameObject gameObj, float alphaValue)
    {
        // Renderer.material gives this renderer its own material instance, so only this object's
        // alpha changes.
        Material m = gameObj.GetComponent<Renderer>().material;
        Color oldColor = m.color;
        Color newColor = new Color(oldColor.r, oldColor.g, oldColor.b, alphaValue);

        m.color = newColor;
    }

    public static float NormalizeAngleDeg(float value)
    {
        value *= Mathf.Deg2Rad;
        // Atan2 of sine and cosine wraps any angle into -180..180: 270 becomes -90.
        return Mathf.Atan2(Mathf.Sin(value), Mathf.Cos(value)) * Mathf.Rad2Deg;
    }
    public static float ShortAngleDifDeg(float val1, float val2)
    {
        // Signed shortest turn: 350 and 10 give -20, not 340.
        return NormalizeAngleDeg(val1 - val2);
    }
    
    public static string FormatSeconds(float time)
    {
        // Minutes, seconds and hundredths: 75.5 gives "01:15:50".
        return string.Format("{0:D2}:{1:D2}:{2:D2}",
            (int)time / 60,
            (int)time % 60,
            (int)(time * 100) % 100);
    }

    public static void OpenURL(string url)
    {
        Debug.Log("Open Url: " + url);
        
        if (Application.isWebPlayer)
        {
            // Backslashes are doubled before quotes are escaped so the url stays inside the
            // JavaScript string literal.
            string escapedUrl = (url ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            Application.ExternalEval("window.location='" + escapedUrl + "';");
        }
        else
            Application.OpenURL(url);
    }
}
