/*
 * Keeps the orthographic camera's horizontal view width equal to its 16:9 width on any screen
 * aspect, while following the current value of a TweenOrthoSize animation.
 */
using UnityEngine;

public class FixedWidthOrthoCamera : MonoBehaviour
{
    const float aspectRatio_16_9 = 16.0f / 9.0f;

    Camera camera;
    TweenOrthoSize tweenOrthoSize;

    void Awake()
    {
        camera = GetComponent<Camera>();
        tweenOrthoSize = GetComponent<TweenOrthoSize>();
        SetConstantWidthFrom_16_9_Ratio();
    }

    void Update()
    {
        SetConstantWidthFrom_16_9_Ratio();
    }

    public void SetConstantWidthFrom_16_9_Ratio() 
    { 
        // Interpolates linearly between the tween endpoints at its current factor; for example,
        // from 4 to 6 at factor 0.5 gives 5.
        float currentOrthoSize = tweenOrthoSize.from * (1 - tweenOrthoSize.tweenFactor) + tweenOrthoSize.to * tweenOrthoSize.tweenFactor;
        // Visible width is 2 × size × aspect, so scaling by 16:9 over the real aspect keeps it
        // fixed: size 5 on a 4:3 screen becomes 5 × 1.778 / 1.333 ≈ 6.67.
        camera.orthographicSize = currentOrthoSize * aspectRatio_16_9 / camera.aspect;
    }
}
