/*
 * Animates an int through a setter. The ends are blended as floats, then cast to int, which
 * truncates toward zero: 0 to 10 at blend 0.55 sets 5. The constructor applies the start at once.
 */
using UnityEngine;

namespace SimpleTween
{
   public class TweenInt : Tween
   {
      protected Setter<int> setter;

      protected float startVal;
      protected float endVal;

      public TweenInt() { }

      public TweenInt(Setter<int> set, int start, int end, float duration) : base(duration)
      {
         setter = set;

         startVal = start;
         endVal = end;

         setter(start);
      }

      protected override void SetValue(float blend)
      {
         setter((int)(startVal * (1.0f - blend) + endVal * blend));
      }
   }
}
