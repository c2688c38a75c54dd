// Stand-in for the game engine's audio (AudioClip, AudioSource, FFTWindow): a played clip prints
// "sound: NAME" (the speaker), plays for the clip's length, and GetSpectrumData computes the Blackman-Harris
// windowed magnitude spectrum of the clip's samples at the current time.
using System;

namespace UnityEngine
{
    public enum FFTWindow { BlackmanHarris }

    public class AudioClip : Object
    {
        float[] data = new float[0];
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool SetData(float[] values, int offsetSamples)
        {
            Array.Copy(values, 0, data, offsetSamples * channels, Math.Min(values.Length, data.Length - offsetSamples * channels));
            return true;
        }

        internal float Sample(long index, int channel)
        {
            return index >= 0 && index < samples ? data[index * channels + channel] : 0;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        double playStart = double.NaN;

        public void Play()
        {
            if (clip == null) return;
            playStart = Engine.now;
            Engine.Print("sound: " + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) Engine.Print("sound: " + oneShot.name);
        }

        public void Stop() { playStart = double.NaN; }

        public bool isPlaying
        {
            get { return clip != null && !double.IsNaN(playStart) && (loop || Engine.now - playStart < clip.length); }
        }

        /// <summary>numSamples bins of the magnitude spectrum of the 2 * numSamples clip samples that
        /// end at the current play position, weighted by the window. Bin k is k * frequency / (2 * numSamples) Hz.</summary>
        public float[] GetSpectrumData(int numSamples, int channel, FFTWindow window)
        {
            float[] spectrum = new float[numSamples];
            if (!isPlaying) return spectrum;
            int n = 2 * numSamples;
            long end = (long)((Engine.now - playStart) * clip.frequency);
            if (loop && clip.samples > 0) end %= clip.samples;
            double[] x = new double[n];
            for (int i = 0; i < n; i++) x[i] = clip.Sample(end - n + i, channel) * Window(i, n);
            double[] cos = new double[n], sin = new double[n];
            for (int i = 0; i < n; i++) { cos[i] = Math.Cos(2 * Math.PI * i / n); sin[i] = Math.Sin(2 * Math.PI * i / n); }
            for (int k = 0; k < numSamples; k++)
            {
                double re = 0, im = 0;
                for (int i = 0, j = 0; i < n; i++, j = (j + k) % n) { re += x[i] * cos[j]; im -= x[i] * sin[j]; }
                spectrum[k] = (float)(Math.Sqrt(re * re + im * im) / numSamples);
            }
            return spectrum;
        }

        /// <summary>The Blackman-Harris window, the one the game asks for.</summary>
        static double Window(int i, int n)
        {
            double a = 2 * Math.PI * i / (n - 1);
            return 0.35875 - 0.48829 * Math.Cos(a) + 0.14128 * Math.Cos(2 * a) - 0.01168 * Math.Cos(3 * a);
        }
    }
}
