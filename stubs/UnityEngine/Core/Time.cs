// Stands in for the Unity engine: Time, read from the clock the host advances.
namespace UnityEngine
{
    public static class Time
    {
        internal static float _time, _unscaledTime, _delta, _unscaledDelta, _fixedTime, _virtualReal;
        internal static int _frame;
        internal static bool _inFixed;
        internal static readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();
        internal static bool _useVirtualReal;
        static float _timeScale = 1f;

        public static float time => _inFixed ? _fixedTime : _time;
        public static float deltaTime => _inFixed ? fixedDeltaTime : _delta;
        public static float unscaledDeltaTime => _unscaledDelta;
        public static int frameCount => _frame;
        public static float realtimeSinceStartup => _useVirtualReal ? _virtualReal : (float)_clock.Elapsed.TotalSeconds;
        /// <summary>
        /// Negative values become 0 and larger values have no upper bound here, whereas Unity
        /// reports an error for a scale outside 0 to 100.
        /// </summary>
        public static float timeScale { get => _timeScale; set => _timeScale = value < 0 ? 0 : value; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float unscaled)
        {
            _frame++;
            _unscaledDelta = unscaled;
            _unscaledTime += unscaled;
            _virtualReal += unscaled;
            _delta = unscaled * _timeScale;
            _time += _delta;
        }

        internal static void Reset()
        {
            _time = _unscaledTime = _delta = _unscaledDelta = _fixedTime = _virtualReal = 0;
            _frame = 0; _inFixed = false; _timeScale = 1f; fixedDeltaTime = 0.02f;
            _clock.Restart();
        }
    }
}
