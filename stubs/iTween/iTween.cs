// Stand-in for iTween: Hash and PunchScale, run by an iTween component added to the target, as iTween does.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// PunchScale adds an iTween component to the target; its Update swings the scale out by the
/// punch amount and back in a decaying wave over the time, ends on the original scale and removes
/// itself. It goes with its object when that is destroyed.
/// </summary>
public class iTween : MonoBehaviour
{
    private Vector3 _original;
    private Vector3 _amount;
    private float _time;
    private float _elapsed;

    /// <summary>Pairs of name and value into a table.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>Punches the scale by "x"/"y"/"z" over "time" seconds (default 1).</summary>
    public static void PunchScale(GameObject target, Hashtable args)
    {
        Vector3 amount = new Vector3(Read(args, "x", 0f), Read(args, "y", 0f), Read(args, "z", 0f));
        iTween tween = target.AddComponent<iTween>();
        tween._original = target.transform.localScale;
        tween._amount = amount;
        tween._time = Read(args, "time", 1f);
    }

    private static float Read(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    private void Update()
    {
        _elapsed += Time.deltaTime;
        if (_elapsed >= _time)
        {
            transform.localScale = _original;
            Destroy(this);
            return;
        }
        float t = _elapsed / _time;
        // Two swings out and back, shrinking to nothing at the end.
        float wave = Mathf.Sin(t * Mathf.PI * 4f) * (1f - t);
        transform.localScale = _original + _amount * wave;
    }
}
