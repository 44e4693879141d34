// Small working replacement for the LeanTween plug-in: a delayed fade of a Text's alpha over game time, and its cancel.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a Text's alpha linearly, starting once the delay set on the returned descriptor has passed
/// in Host.Time.
/// </summary>
public class LTDescr
{
    internal float delay;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }
}

public class LeanTween
{
    public static void cancel(GameObject gameObject)
    {
        Host.StopRoutines(gameObject, "LeanTween");
    }

    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
    {
        LTDescr descriptor = new LTDescr();
        Host.StartRoutine(rectTransform.gameObject, "LeanTween", FadeText(rectTransform.GetComponent<Text>(), to, time, descriptor));
        return descriptor;
    }

    static IEnumerator FadeText(Text text, float to, float time, LTDescr descriptor)
    {
        double start = Host.Time;
        float from = text.color.a;
        float done = 0f;
        while (done < 1f)
        {
            yield return null;
            double elapsed = Host.Time - start - descriptor.delay;
            if (elapsed > 0)
            {
                done = time <= 0f ? 1f : System.Math.Min(1f, (float)(elapsed / time));
                text.color = new Color(text.color.r, text.color.g, text.color.b, from + (to - from) * done);
            }
        }
    }
}
