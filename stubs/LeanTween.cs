// Stand-in for the LeanTween asset: LTRect, move, alpha, isTweening and the three eases the scripts
// name. Tweens run on a hidden object kept across scene loads, advance every frame by Time's step, and
// at their end send onComplete to onCompleteTarget with onCompleteParam. Other keys are ignored.
using System.Collections;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad, easeInOutExpo, easeOutExpo }

public class LTRect
{
    public float x, y, width, height, alpha = 1;

    public LTRect(float x, float y, float width, float height)
    {
        this.x = x; this.y = y; this.width = width; this.height = height;
    }

    public Rect rect => new Rect(x, y, width, height);
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    readonly List<Tween> tweens = new();

    sealed class Tween
    {
        public LTRect rect;
        public Vector2? to;
        public float fromX, fromY, fromAlpha, toAlpha, time, passed;
        public Hashtable options;
    }

    /// <summary>
    /// LeanTween's move returns a handle for the started tween; this stub returns nothing.
    /// </summary>
    public static void move(LTRect ltRect, Vector2 to, float time, Hashtable optional) =>
        Add(new Tween { rect = ltRect, to = to, fromX = ltRect.x, fromY = ltRect.y, time = time, options = optional });

    public static void alpha(LTRect ltRect, float to, float time, Hashtable optional) =>
        Add(new Tween { rect = ltRect, fromAlpha = ltRect.alpha, toAlpha = to, time = time, options = optional });

    public static bool isTweening(LTRect ltRect) => runner && runner.tweens.Exists(t => t.rect == ltRect);

    static void Add(Tween tween)
    {
        if (!runner)
        {
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        runner.tweens.Add(tween);
    }

    /// <summary>
    /// Any ease outside these three runs linear here, while LeanTween itself computes many more
    /// ease types.
    /// </summary>
    static float Ease(object type, float k) => type switch
    {
        LeanTweenType.easeOutQuad => 1 - (1 - k) * (1 - k),
        LeanTweenType.easeOutExpo => k >= 1 ? 1 : 1 - MathF.Pow(2, -10 * k),
        LeanTweenType.easeInOutExpo => k <= 0 ? 0 : k >= 1 ? 1 : k < 0.5f ? MathF.Pow(2, 20 * k - 10) / 2 : (2 - MathF.Pow(2, -20 * k + 10)) / 2,
        _ => k,
    };

    void Update()
    {
        foreach (var t in tweens.ToArray())
        {
            t.passed += Time.deltaTime;
            var k = t.time > 0 ? Math.Min(1, t.passed / t.time) : 1;
            var e = Ease(t.options?["ease"], k);
            if (t.to is Vector2 to)
            {
                t.rect.x = t.fromX + (to.x - t.fromX) * e;
                t.rect.y = t.fromY + (to.y - t.fromY) * e;
            }
            else t.rect.alpha = t.fromAlpha + (t.toAlpha - t.fromAlpha) * e;
            if (k < 1) continue;
            tweens.Remove(t);
            if (t.options?["onComplete"] is string method && t.options["onCompleteTarget"] is GameObject target && target)
                target.SendMessage(method, t.options["onCompleteParam"]);
        }
    }
}
