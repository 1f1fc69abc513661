/*
 * Moves a Vector3 through a setter, blending all three components linearly with one blend. The
 * constructor applies the start at once, so (0,0,0) to (2,4,6) at blend 0.5 gives (1,2,3).
 */
using UnityEngine;

namespace SimpleTween
{
   public class TweenVector3 : Tween
   {
      protected Setter<Vector3> setter;

      protected Vector3 startVal;
      protected Vector3 endVal;

      public TweenVector3() { }

      public TweenVector3(Setter<Vector3> set, Vector3 start, Vector3 end, float duration) : base(duration)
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
