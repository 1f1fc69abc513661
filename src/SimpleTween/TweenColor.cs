/*
 * Fades a Color through a setter, blending red, green, blue and alpha linearly with one blend. The
 * constructor applies the start at once, so opaque black to opaque white at 0.5 gives opaque mid
 * grey.
 */
using UnityEngine;

namespace SimpleTween
{
   public class TweenColor : Tween
   {
      protected Setter<Color> setter;

      protected Color startVal;
      protected Color endVal;

      public TweenColor() { }

      public TweenColor(Setter<Color> set, Color start, Color end, float duration) : base(duration)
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
