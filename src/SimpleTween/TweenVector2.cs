/*
 * Moves a Vector2 through a setter, blending both components linearly with the same blend. The
 * constructor applies the start at once, so (0,0) to (4,2) at blend 0.5 gives (2,1).
 */
using UnityEngine;

namespace SimpleTween
{
   public class TweenVector2 : Tween
   {
      protected Setter<Vector2> setter;

      protected Vector2 startVal;
      protected Vector2 endVal;

      public TweenVector2() { }

      public TweenVector2(Setter<Vector2> set, Vector2 start, Vector2 end, float duration) : base(duration)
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
