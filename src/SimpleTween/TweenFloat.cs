/*
 * Animates a float through a setter callback. The constructor applies the start value at once, and
 * SetValue passes start·(1−blend)+end·blend. For example, blend 0.25 from 0 to 8 gives 2.
 */
using UnityEngine;

namespace SimpleTween
{
   public class TweenFloat : Tween
   {
      protected Setter<float> setter;

      protected float startVal;
      protected float endVal;

      public TweenFloat() { }

      public TweenFloat(Setter<float> set, float start, float end, float duration) : base(duration)
      {
         setter = set;

         startVal = start;
         endVal = end;

         setter(start);
      }

      protected override void SetValue(float blend)
      {
         setter(startVal * (1.0f - blend) + endVal * blend);
      }
   }
}
