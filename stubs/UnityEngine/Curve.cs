// Stand-in for the Unity engine (UnityEngine math types), written for this project; not Unity's code.
// Keyframe and AnimationCurve: cubic Hermite segments between keys sorted by time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        readonly List<Keyframe> mKeys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys != null) foreach (Keyframe k in keys) AddKey(k);
        }

        // Keeps the keys sorted by time; a key at an existing time is refused (-1), as Unity does.
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < mKeys.Count && mKeys[i].time < key.time) i++;
            if (i < mKeys.Count && mKeys[i].time == key.time) return -1;
            mKeys.Insert(i, key);
            return i;
        }

        public float Evaluate(float time)
        {
            int n = mKeys.Count;
            if (n == 0) return 0f;
            if (time <= mKeys[0].time) return mKeys[0].value;
            if (time >= mKeys[n - 1].time) return mKeys[n - 1].value;
            int i = 1;
            while (mKeys[i].time < time) i++;
            Keyframe k0 = mKeys[i - 1], k1 = mKeys[i];
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value; // stepped
            double dt = k1.time - k0.time;
            double s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            double h00 = 2 * s3 - 3 * s2 + 1, h10 = s3 - 2 * s2 + s, h01 = -2 * s3 + 3 * s2, h11 = s3 - s2;
            return (float)(h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent);
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, slope, slope), new Keyframe(timeEnd, valueEnd, slope, slope));
        }
    }
}
