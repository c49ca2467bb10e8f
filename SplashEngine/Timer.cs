using System;

namespace SplashEngine
{
    /// <summary>
    /// A stopwatch on game time: counts the time between Start and Stop, and keeps adding
    /// across further Start/Stop pairs.
    /// </summary>
    public class Timer
    {
        TimeSpan elapsed;
        TimeSpan startTime;
        bool running;

        public Timer()
        {
        }

        public void Start()
        {
            if (running)
                return;

            startTime = EngineResources.gameTime.TotalGameTime;
            running = true;
        }

        public void Stop()
        {
            if (!running)
                return;

            elapsed += EngineResources.gameTime.TotalGameTime - startTime;
            running = false;
        }

        TimeSpan Elapsed
        {
            get
            {
                if (running)
                    return elapsed + (EngineResources.gameTime.TotalGameTime - startTime);
                return elapsed;
            }
        }

        public int GetMinutes()
        {
            return (int)Elapsed.TotalMinutes;
        }

        /// <summary>
        /// The seconds part, 0 to 59.
        /// </summary>
        public int GetSeconds()
        {
            return Elapsed.Seconds;
        }
    }
}
