using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Makes it possible to play a sound on the device.
/// For a .WAV-file use the url-constructor.
/// The wave to play can also be provided as a stream. The stream should be
/// a complete wave-stream (containing a header).
/// </summary>
/// <example>
/// <code>
/// new SoundPlayer(@"\temp\Whistle.wav").Play();
/// </code>
/// </example>
internal sealed class SoundPlayer
{
    private byte[] m_wave;
    private string m_url;
    private GCHandle m_waveHandle;

    [DllImport("CoreDll.DLL", SetLastError = true)]
    private static extern int PlaySound(
        string szSound,
        IntPtr hMod,
        int flags
        );

    [DllImport("CoreDll.DLL", SetLastError = true)]
    private static extern int PlaySound(
        byte[] szSound,
        IntPtr hMod,
        int flags
        );

    public SoundPlayer(string url)
    {
        // INFO: use m_url
        m_url = url;
    }

    public SoundPlayer(System.IO.Stream stream)
    {
        // INFO: use m_wave
        m_wave = new byte[stream.Length];
        // Reads are repeated until the whole buffer is filled. The stream must be seekable for
        // Length to work.
        stream.Position = 0;
        int offset = 0;
        while (offset < m_wave.Length)
        {
            int read = stream.Read(m_wave, offset, m_wave.Length - offset);
            if (read <= 0)
                break;
            offset += read;
        }
    }

    ~SoundPlayer()
    {
        if (m_waveHandle.IsAllocated)
            m_waveHandle.Free();
    }
    
    public void Play()
    {
        if (m_url != null)
        {                
            try
            {
                // Flags 0x00020001 play the file by name asynchronously. A MissingMethodException
                // is ignored where PlaySound is absent.
                PlaySound(m_url, System.IntPtr.Zero, 0x00020001);
            }
            catch (MissingMethodException)
                { }
        }
        else
        {
            try
            {
                // Flags 0x05 play the wave from memory asynchronously. The whole header and data
                // must be in m_wave, which stays referenced by the player.
                if (!m_waveHandle.IsAllocated)
                    m_waveHandle = GCHandle.Alloc(m_wave, GCHandleType.Pinned);
                PlaySound(m_wave, System.IntPtr.Zero, 0x05);
            }
            catch (MissingMethodException)
            { }
         
        }
    }
}
