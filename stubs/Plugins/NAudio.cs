// Stand-in for the parts of NAudio that NAudio.Core 2.2.1 lacks and the project uses:
// NAudio.Wave.Mp3FileReader (in full NAudio it decodes through Windows ACM) and NAudio.Wave.WaveOut
// (a Windows output device). Written from the project's callers (src/FileManage.cs plays an MP3
// through WaveChannel32 and WaveOut; src/QAController.cs Mp3ToWav turns an MP3 into a WAV with
// WaveFileWriter). MP3 frames are decoded by NLayer; WaveOut plays to no device.
using System;
using System.IO;
using NLayer;

namespace NAudio.Wave
{
    /// <summary>Reads an MP3 file or stream as 16-bit PCM, as full NAudio's Mp3FileReader does.</summary>
    public class Mp3FileReader : Mp3FileReaderBase
    {
        public Mp3FileReader(string mp3FileName) : base(mp3FileName, CreateDecompressor)
        {
        }

        public Mp3FileReader(Stream inputStream) : base(inputStream, CreateDecompressor)
        {
        }

        static IMp3FrameDecompressor CreateDecompressor(WaveFormat mp3Format)
        {
            return new NLayerFrameDecompressor(mp3Format);
        }
    }

    /// <summary>Decodes NAudio's MP3 frames with NLayer's MpegFrameDecoder into 16-bit PCM.</summary>
    class NLayerFrameDecompressor : IMp3FrameDecompressor
    {
        readonly MpegFrameDecoder decoder = new MpegFrameDecoder();
        readonly FrameReader frame = new FrameReader();
        float[] samples = new float[1152 * 2];

        public NLayerFrameDecompressor(WaveFormat mp3Format)
        {
            OutputFormat = new WaveFormat(mp3Format.SampleRate, 16, mp3Format.Channels);
        }

        public WaveFormat OutputFormat { get; private set; }

        public int DecompressFrame(Mp3Frame mp3Frame, byte[] dest, int destOffset)
        {
            frame.Frame = mp3Frame;
            int needed = mp3Frame.SampleCount * 2;
            if (samples.Length < needed) samples = new float[needed];
            int count = decoder.DecodeFrame(frame, samples, 0);
            for (int i = 0; i < count; i++)
            {
                float f = samples[i];
                if (f > 1f) f = 1f; else if (f < -1f) f = -1f;
                short s = (short)Math.Round(f * 32767f);
                dest[destOffset + i * 2] = (byte)s;
                dest[destOffset + i * 2 + 1] = (byte)(s >> 8);
            }
            return count * 2;
        }

        public void Reset()
        {
            decoder.Reset();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>An NAudio Mp3Frame seen as NLayer's IMpegFrame (its header fields and its bits after the header).</summary>
    class FrameReader : IMpegFrame
    {
        Mp3Frame frame;
        int readOffset;
        int bitsRead;
        ulong bitBucket;

        public Mp3Frame Frame
        {
            set { frame = value; Reset(); }
        }

        public int SampleRate { get { return frame.SampleRate; } }
        public int SampleRateIndex { get { return (frame.RawData[2] >> 2) & 3; } }
        public int FrameLength { get { return frame.FrameLength; } }
        public int BitRate { get { return frame.BitRate; } }
        public int ChannelModeExtension { get { return frame.ChannelExtension; } }
        public int SampleCount { get { return frame.SampleCount; } }
        public int BitRateIndex { get { return frame.BitRateIndex; } }
        public bool IsCopyrighted { get { return frame.Copyright; } }
        public bool HasCrc { get { return frame.CrcPresent; } }
        public bool IsCorrupted { get { return false; } }

        public NLayer.MpegVersion Version
        {
            get
            {
                switch (frame.MpegVersion)
                {
                    case NAudio.Wave.MpegVersion.Version1: return NLayer.MpegVersion.Version1;
                    case NAudio.Wave.MpegVersion.Version2: return NLayer.MpegVersion.Version2;
                    case NAudio.Wave.MpegVersion.Version25: return NLayer.MpegVersion.Version25;
                    default: return NLayer.MpegVersion.Unknown;
                }
            }
        }

        public NLayer.MpegLayer Layer
        {
            get
            {
                switch (frame.MpegLayer)
                {
                    case NAudio.Wave.MpegLayer.Layer1: return NLayer.MpegLayer.LayerI;
                    case NAudio.Wave.MpegLayer.Layer2: return NLayer.MpegLayer.LayerII;
                    case NAudio.Wave.MpegLayer.Layer3: return NLayer.MpegLayer.LayerIII;
                    default: return NLayer.MpegLayer.Unknown;
                }
            }
        }

        public MpegChannelMode ChannelMode
        {
            get
            {
                switch (frame.ChannelMode)
                {
                    case NAudio.Wave.ChannelMode.Stereo: return MpegChannelMode.Stereo;
                    case NAudio.Wave.ChannelMode.JointStereo: return MpegChannelMode.JointStereo;
                    case NAudio.Wave.ChannelMode.DualChannel: return MpegChannelMode.DualChannel;
                    default: return MpegChannelMode.Mono;
                }
            }
        }

        public void Reset()
        {
            // The bits to decode start after the 4-byte header and the 2-byte CRC when there is one.
            readOffset = (frame.CrcPresent ? 2 : 0) + 4;
            bitsRead = 0;
            bitBucket = 0;
        }

        public int ReadBits(int bitCount)
        {
            if (bitCount < 1 || bitCount > 32) throw new ArgumentOutOfRangeException("bitCount");
            while (bitsRead < bitCount)
            {
                if (readOffset >= frame.FrameLength || readOffset >= frame.RawData.Length) throw new EndOfStreamException();
                bitBucket = (bitBucket << 8) | frame.RawData[readOffset++];
                bitsRead += 8;
            }
            int value = (int)((bitBucket >> (bitsRead - bitCount)) & ((1UL << bitCount) - 1));
            bitsRead -= bitCount;
            return value;
        }
    }

    /// <summary>An output device that plays to nothing: it keeps the stream it was given and its state.</summary>
    public class WaveOut : IWavePlayer
    {
        IWaveProvider source;

        public float Volume { get; set; } = 1f;
        public PlaybackState PlaybackState { get; private set; }
        public WaveFormat OutputWaveFormat { get { return source == null ? null : source.WaveFormat; } }
        public event EventHandler<StoppedEventArgs> PlaybackStopped;

        public void Init(IWaveProvider waveProvider)
        {
            source = waveProvider;
            PlaybackState = PlaybackState.Stopped;
        }

        public void Play()
        {
            if (source == null) throw new InvalidOperationException("WaveOut: Init must be called before Play");
            PlaybackState = PlaybackState.Playing;
        }

        public void Pause()
        {
            if (PlaybackState == PlaybackState.Playing) PlaybackState = PlaybackState.Paused;
        }

        public void Stop()
        {
            if (PlaybackState == PlaybackState.Stopped) return;
            PlaybackState = PlaybackState.Stopped;
            EventHandler<StoppedEventArgs> handler = PlaybackStopped;
            if (handler != null) handler(this, new StoppedEventArgs());
        }

        public void Dispose()
        {
            Stop();
            source = null;
        }
    }
}
