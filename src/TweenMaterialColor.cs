/*
 * Fades or recolours a named colour property on this object's renderer by interpolating each
 * channel between from and to in OnUpdate, writing to the shared material or to the renderer's own
 * material depending on onSharedMaterial.
 */
using UnityEngine;

public class TweenMaterialColor : UITweener
{
    private Renderer targetRenderer;

    public string colorProperty = "_MainColor";

    public Color from = Color.white;
    public Color to = Color.black;

    public bool onSharedMaterial = true;

    /// <summary>
    /// Looks up the Renderer once and caches it for later calls.
    /// </summary>
    private Renderer TargetRenderer {
        get {
            if (targetRenderer == null)
                targetRenderer = this.GetComponent<Renderer>();

            return targetRenderer;
        }
    }

    public Color value {
        get {
            return onSharedMaterial ?
                TargetRenderer.sharedMaterial.GetColor(colorProperty) :
                TargetRenderer.material.GetColor(colorProperty);
        }

        set {
            if (onSharedMaterial) TargetRenderer.sharedMaterial.SetColor(colorProperty, value);
            else TargetRenderer.material.SetColor(colorProperty, value);
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) {
        // Mathf.Lerp clamps factor to 0..1, so with from.a 1, to.a 0 and factor 0.25, alpha
        // becomes 0.75.
        value = new Color() {
            r = Mathf.Lerp(from.r, to.r, factor),
            g = Mathf.Lerp(from.g, to.g, factor),
            b = Mathf.Lerp(from.b, to.b, factor),
            a = Mathf.Lerp(from.a, to.a, factor),
        };
    }

    static public TweenMaterialColor Begin(GameObject go, float duration, float alpha) {
        TweenMaterialColor comp = UITweener.Begin<TweenMaterialColor>(go, duration);
        // The tween runs from the current colour to that colour with the given alpha.
        comp.from = comp.value;
        comp.to = comp.value;
        // Color is a struct, so only the end colour's alpha changes.
        comp.to.a = alpha;
        // A zero or negative duration applies the end colour at once and disables the tween.
        if (duration <= 0f) {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}
