/*
 * Holds a serializable start value, end value and easing setting of any type. The base GetValue
 * ignores progress01 and always returns startValue, so any real interpolation must come from an
 * override.
 */
using UnityEngine;

namespace DORVEZA.Animate
{
    [System.Serializable]
    public class AnimationProperty <T>
    {
        public T startValue;
        public T endValue;
        public DORVEZAEasing easing;

        public AnimationProperty()
        {
        }

        public AnimationProperty(T startValue, T endValue)
        {
            this.startValue = startValue;
            this.endValue = endValue;
        }

        public virtual T GetValue(float progress01)
        {
            return startValue;
        }
    }
}
