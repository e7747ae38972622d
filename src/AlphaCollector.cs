/*
 * Fades every renderer under this object together: Awake records each material's starting alpha,
 * and setting alpha scales those recorded values by one shared factor. Materials come from
 * renderer.materials, which gives this object its own material instances, and OnDestroy destroys
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlphaCollector : MonoBehaviour
{
    private float _alpha = 1f;

    /// <summary>
    /// Keys are only materials that have _Color or _TintColor; values are their alpha at Awake, the
    /// base that every later factor scales.
    /// </summary>
    private readonly Dictionary<Material, float> materialsDictionary = new Dictionary<Material, float>();

    private void Awake()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        foreach (Renderer renderer in renderers)
        {
            foreach (Material material in renderer.materials)
            {
                if (!string.IsNullOrEmpty(getColorName(material)))
                {
                    materialsDictionary[material] = material.GetColor(getColorName(material)).a;
                }
            }
        }
    }

    public float alpha
    {
        get
        {
            return _alpha;
        }

        set
        {
            _alpha = value;
            foreach (Material material in materialsDictionary.Keys)
            {
                // Scales from the stored base, not the current color, so base 0.5 with alpha 0.4
                // gives 0.2, and setting 1 restores 0.5.
                setAlphaMaterial(material, materialsDictionary[material] * value);
            }
        }
    }

    private static void setAlphaMaterial(Material material, float alphaValue)
    {
        Color color = material.GetColor(getColorName(material));
        color.a = alphaValue;
        material.SetColor(getColorName(material), color);
    }

    private static string getColorName(Material material)
    {
        if (material.HasProperty("_Color"))
        {
            return "_Color";
        }
        else if (material.HasProperty("_TintColor"))
        {
            return "_TintColor";
        }
        return string.Empty;
    }

    private void OnDestroy()
    {
        foreach (Material material in materialsDictionary.Keys)
        {
            DestroyImmediate(material);
        }
    }
}
