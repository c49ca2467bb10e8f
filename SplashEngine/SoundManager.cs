using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace SplashEngine
{
    /// <summary>
    /// Plays the cues of an XACT sound bank by name. It is a game component so the audio engine
    /// is updated every frame. A cue name the sound bank does not hold makes the audio classes
    /// throw.
    /// </summary>
    public class SoundManager : GameComponent
    {
        private AudioEngine audioEngine;
        private WaveBank waveBank;
        private SoundBank soundBank;

        // The cues started for each added name, oldest first, and how many may sound at once.
        private Dictionary<string, List<Cue>> cues = new Dictionary<string, List<Cue>>();
        private Dictionary<string, int> maxInstances = new Dictionary<string, int>();

        public SoundManager(AudioEngine engine, string soundBankPath, string waveBankPath)
            : base(EngineResources.game)
        {
            audioEngine = engine;
            waveBank = new WaveBank(engine, waveBankPath);
            soundBank = new SoundBank(engine, soundBankPath);
        }

        /// <summary>Adds a cue by name; any number of its instances may sound at once.</summary>
        public void AddSound(string name)
        {
            AddSound(name, int.MaxValue);
        }

        /// <summary>
        /// Adds a cue by name; at most instances of it sound at once, and playing one more with
        /// PlaySoundWithOverlay stops the oldest.
        /// </summary>
        public void AddSound(string name, int instances)
        {
            cues[name] = new List<Cue>();
            maxInstances[name] = instances;
        }

        /// <summary>Plays the cue unless it is already playing (the music is started this way).</summary>
        public void PlaySound(string name)
        {
            List<Cue> playing = GetPlaying(name);

            if (playing.Count == 0)
            {
                Start(name, playing);
            }
        }

        /// <summary>Plays a new instance of the cue over any that are still playing.</summary>
        public void PlaySoundWithOverlay(string name)
        {
            List<Cue> playing = GetPlaying(name);

            if (playing.Count >= maxInstances[name])
            {
                playing[0].Stop(AudioStopOptions.Immediate);
                playing[0].Dispose();
                playing.RemoveAt(0);
            }

            Start(name, playing);
        }

        /// <summary>Stops every playing instance of the cue.</summary>
        public void StopSound(string name, AudioStopOptions options)
        {
            foreach (Cue cue in GetPlaying(name))
            {
                cue.Stop(options);
            }
        }

        public void StopAllSounds()
        {
            foreach (string name in cues.Keys)
            {
                StopSound(name, AudioStopOptions.Immediate);
            }
        }

        /// <summary>Sets the volume of an XACT category, e.g. "Default", "Perl" or "BackingMusic".</summary>
        public void SetVolume(string category, float volume)
        {
            audioEngine.GetCategory(category).SetVolume(volume);
        }

        public override void Update(GameTime gameTime)
        {
            audioEngine.Update();
        }

        private void Start(string name, List<Cue> playing)
        {
            Cue cue = soundBank.GetCue(name);
            cue.Play();
            playing.Add(cue);
        }

        /// <summary>The cues of an added name that have not finished; finished ones are let go.</summary>
        private List<Cue> GetPlaying(string name)
        {
            List<Cue> playing = cues[name];

            for (int i = playing.Count - 1; i >= 0; i--)
            {
                if (playing[i].IsStopped)
                {
                    playing[i].Dispose();
                    playing.RemoveAt(i);
                }
            }

            return playing;
        }
    }
}
