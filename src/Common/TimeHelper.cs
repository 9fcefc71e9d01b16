/*
 * Splits a number of seconds into days, hours, minutes and seconds and prints them in a compact
 * form.
 */
namespace Common
{
    using System;
    using JetBrains.Annotations;

    public class TimeHelper
    {
        public TimeHelper(int timeInSeconds)
        {
            // Example: 93784 gives 1 day with 7384 left, then 2 hours, 3 minutes and 4 seconds,
            // printed as 1d2h3m4s.
            Days = timeInSeconds / (24 * 60 * 60);
            timeInSeconds -= Days * (24 * 60 * 60);
            Hours = timeInSeconds / (60 * 60);
            timeInSeconds -= Hours * (60 * 60);
            Minutes = timeInSeconds / 60;
            timeInSeconds -= Minutes * 60;
            Seconds = timeInSeconds;
        }

        [PublicAPI]
        public int Seconds { get; private set; }

        [PublicAPI]
        public int Minutes { get; private set; }

        [PublicAPI]
        public int Hours { get; private set; }

        [PublicAPI]
        public int Days { get; private set; }

        public override string ToString()
        {
            // Zero parts are left out: 3600 prints 1h, and 0 or any negative input prints an empty
            // string.
            var d = Days > 0 ? Days + "d" : String.Empty;
            var h = Hours > 0 ? Hours + "h" : String.Empty;
            var m = Minutes > 0 ? Minutes + "m" : String.Empty;
            var s = Seconds > 0 ? Seconds + "s" : String.Empty;
            return String.Format("{0}{1}{2}{3}", d, h, m, s);
        }
    }
}
