using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 场景切换淡入淡出。放在第一个场景里，跨场景保留
/// </summary>
public class ScreenFader : MonoBehaviour
{
    public static ScreenFader instance;

    /// <summary>
    /// Full-screen cover whose alpha rises to 1 before the load and falls back to 0 after it; the
    /// fade times the same without one.
    /// </summary>
    public Image fadeImage;

    /// <summary>
    /// Seconds per fade. Counted in unscaled time, so a game left paused (timeScale 0) still
    /// leaves its scene.
    /// </summary>
    public float fadeTime = 0.3f;

    bool _isFading;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Fades out, loads the scene named after sceneType, then fades in. A request made while a fade
    /// runs is ignored, so two listeners of one button load the scene once.
    /// </summary>
    public void GotoScene(E_SceneType sceneType)
    {
        if (_isFading)
        {
            return;
        }
        StartCoroutine(FadeAndLoad(sceneType));
    }

    IEnumerator FadeAndLoad(E_SceneType sceneType)
    {
        _isFading = true;
        yield return Fade(0f, 1f);
        SceneManager.LoadScene(sceneType.ToString());
        yield return Fade(1f, 0f);
        _isFading = false;
    }

    IEnumerator Fade(float from, float to)
    {
        float time = 0f;
        while (time < fadeTime)
        {
            SetAlpha(from + (to - from) * time / fadeTime);
            yield return null;
            time += Time.unscaledDeltaTime;
        }
        SetAlpha(to);
    }

    void SetAlpha(float alpha)
    {
        if (fadeImage == null)
        {
            return;
        }
        Color color = fadeImage.color;
        color.a = alpha;
        fadeImage.color = color;
    }
}
