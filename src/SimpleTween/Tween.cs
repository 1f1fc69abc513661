/*
 * Base of the SimpleTween tweens and their delegates. A tween waits out its delay, then blends
 * from 0 to 1 over its duration through SetValue, and on the step that reaches 1 calls its
 * OnCompleted callback once. OnCompleted and Delay return the tween, so calls chain.
 */
using UnityEngine;

namespace SimpleTween
{
   public delegate void Setter<T>(T value);
   public delegate T Getter<T>();
   public delegate void Callback();

   public abstract class Tween
   {
      protected float duration;
      protected float elapsed;
      protected float delay;
      protected Callback onCompleted;
      bool done;

      public Tween() { }

      public Tween(float duration)
      {
         this.duration = duration;
      }

      public Tween OnCompleted(Callback callback)
      {
         onCompleted = callback;
         return this;
      }

      public Tween Delay(float seconds)
      {
         delay = seconds;
         return this;
      }

      protected abstract void SetValue(float blend);

      /// <summary>
      /// Advances by dt seconds and returns true once the tween has finished.
      /// </summary>
      public bool Update(float dt)
      {
         if (done)
            return true;
         if (delay > 0f)
         {
            delay -= dt;
            if (delay > 0f)
               return false;
            dt = -delay;
            delay = 0f;
         }
         elapsed += dt;
         float blend = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
         SetValue(blend);
         if (blend < 1f)
            return false;
         done = true;
         if (onCompleted != null)
            onCompleted();
         return true;
      }
   }
}
