// Stand-in for SavWav, the Unity helper script that saves an AudioClip as a WAV file (global static
// class SavWav), written from the project's caller: src/SoundRecorder.cs does
// SoundRecordPath = SavWav.Save(recordName, recorder.clip, clipLength). Writes with NAudio's
// WaveFileWriter.
using System;
using System.IO;
using NAudio.Wave;

public static class SavWav
{
    /// <summary>
    /// Writes the clip's first `length` seconds (at most the whole clip) as a 16-bit PCM WAV at
    /// filename under Application.persistentDataPath (".wav" added when missing) and returns its path.
    /// </summary>
    public static string Save(string filename, UnityEngine.AudioClip clip, float length)
    {
        if (!filename.ToLowerInvariant().EndsWith(".wav")) filename += ".wav";
        string path = Path.Combine(UnityEngine.Application.persistentDataPath, filename);
        string folder = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);

        int channels = Math.Max(1, clip.channels);
        int frames = (int)Math.Max(0, Math.Min(clip.samples, Math.Round((double)length * clip.frequency)));
        var all = new float[clip.samples * channels];
        clip.GetData(all, 0);

        using (var writer = new WaveFileWriter(path, new WaveFormat(clip.frequency, 16, channels)))
        {
            var bytes = new byte[frames * channels * 2];
            for (int i = 0; i < frames * channels; i++)
            {
                float f = all[i];
                if (f > 1f) f = 1f; else if (f < -1f) f = -1f;
                short s = (short)Math.Round(f * 32767f);
                bytes[i * 2] = (byte)s;
                bytes[i * 2 + 1] = (byte)(s >> 8);
            }
            writer.Write(bytes, 0, bytes.Length);
        }
        return path;
    }
}
