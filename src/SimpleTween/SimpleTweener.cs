/*
 * Runs the SimpleTween tweens. AddTween picks the tween class for the value's type, starts it from
 * the getter's current value and advances it every frame on unscaled time, so a fade goes on while
 * timeScale is 0. The runner is made on first use and kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SimpleTween
{
   public class SimpleTweener : MonoBehaviour
   {
      static SimpleTweener instance;

      public List<Tween> tweens = new List<Tween>();

      public static Tween AddTween<T>(Getter<T> getter, Setter<T> setter, T end, float duration)
      {
         object start = getter();
         object to = end;
         Tween tween;
         if (typeof(T) == typeof(float))
            tween = new TweenFloat((Setter<float>)(object)setter, (float)start, (float)to, duration);
         else if (typeof(T) == typeof(int))
            tween = new TweenInt((Setter<int>)(object)setter, (int)start, (int)to, duration);
         else if (typeof(T) == typeof(Color))
            tween = new TweenColor((Setter<Color>)(object)setter, (Color)start, (Color)to, duration);
         else if (typeof(T) == typeof(Vector2))
            tween = new TweenVector2((Setter<Vector2>)(object)setter, (Vector2)start, (Vector2)to, duration);
         else if (typeof(T) == typeof(Vector3))
            tween = new TweenVector3((Setter<Vector3>)(object)setter, (Vector3)start, (Vector3)to, duration);
         else
            throw new System.ArgumentException("SimpleTweener has no tween for " + typeof(T));

         if (instance == null)
         {
            instance = new GameObject("SimpleTweener").AddComponent<SimpleTweener>();
            DontDestroyOnLoad(instance.gameObject);
         }
         instance.tweens.Add(tween);
         return tween;
      }

      void Update()
      {
         foreach (Tween tween in tweens.ToArray())
         {
            if (tween.Update(Time.unscaledDeltaTime))
               tweens.Remove(tween);
         }
      }
   }
}
