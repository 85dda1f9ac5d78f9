using System;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Validations;
using System.Runtime.InteropServices;

using ZENDARO.Core.View;


namespace ZENDARO.SysServices.VolumeControl
{
    /// <summary>
    /// Maps volume steps to device volume levels within the range set by the VolumeToSysMaxRatio
    /// parameter.
    /// </summary>
    internal class Volume : IVolume
	{
		internal Volume()
		{
			int DEVMAXVOL = 65535;  //The device max volume setting, 0xffff;


			IParameter<float> param = ParameterFactory.GetParameters().GetFloat("VolumeToSysMaxRatio");
			IParameter<int> volumeParam = ParameterFactory.GetParameters().GetInt("Volume");

			// set the volume out range according to the user predefined range
			max_volume = (int)(param.Max * DEVMAXVOL);
			// The ratio bounds scale the full device range of 0 to 65535. For example, ratios 0.1
			// to 0.9 give levels 6553 to 58981.
			min_volume = (int)(param.Min * DEVMAXVOL);

			// set the volume control step value range according to the database predefined range
			min_step = volumeParam.Min;
			// The number of steps includes both ends. Steps 0 to 10 make 11 steps.
			int stepRngLen = (volumeParam.Max - volumeParam.Min + 1);

			// The result is an integer division stored in a float. Levels 6553 to 58981 over 11
			// steps give 4766 per step.
			volume_per_step = (max_volume - min_volume) / stepRngLen;

			// A step range wider than the level range gives 0 per step; this is rejected so that
			// GetVolumeStep never divides by zero.
			if (volume_per_step == 0)
			{
				throw new ArgumentException("volume per step is zero");
			}
		}

		[DllImport("coredll.dll", EntryPoint = "PlaySound", SetLastError = true)]
		public static extern int WinCEPlaySound(string szSound, IntPtr hModule, int flags);

		[DllImport("coredll.dll", EntryPoint = "waveOutSetVolume", SetLastError = true)] 
		extern static internal int WinCEWaveOutSetVolume(IntPtr hwo, UInt32 dwVolume);
		[DllImport("coredll.dll", EntryPoint = "waveOutGetVolume", SetLastError = true)] 
		extern static internal int WinCEWaveOutGetVolume(IntPtr hwo, out UInt32 dwVolume);

		public enum PlaySoundFlags : int
		{
			SND_SYNC = 0x0000,	// play synchronously (default )
			SND_ASYNC = 0x0001,	// play asynchronously
			SND_NODEFAULT =0x0002,	// silence (!default) if sound not found
			SND_MEMORY = 0x0004,	// pszSound points to a memory file
			SND_LOOP = 0x0008,	// loop the sound until next sndPlaySound
			SND_NOSTOP = 0x0010,	// don’t stop any currently playing sound
			SND_NOWAIT = 0x2000,	// don’t wait if the driver is busy
			SND_ALIAS = 0x10000,	// name is a registry alias
			SND_ALIAS_ID = 0x110000,	// alias is a predefined id
			SND_FILENAME = 0x20000, // name is file name
			SND_RESOURCE = 0x40004,	// name is resource name or atom
		}

		public void SetVolume(uint volume)
		{
			// The muting call to SetVolume(0) does not overwrite the saved volume, so unmuting can
			// restore it.
			if( processing_mute == false)
			{
				vol=volume;
			}

			// While muted, the requested volume is only saved and not applied.
			if(mute_state == CoreGuiEnum.OnOffStatus.Off)
			{
				uint setVolume = processing_mute ? 0 : GetVolumeLevel(volume);

				// sync the left and right volume
				uint newVolume = (setVolume & 0xFFFF) | (setVolume << 16);

				WinCEWaveOutSetVolume(IntPtr.Zero, newVolume);

				// play HAM sound
				if (!processing_mute)
				{
					WinCEPlaySound(@"\Windows\startup.wav", IntPtr.Zero,
						(int)(PlaySoundFlags.SND_ASYNC | PlaySoundFlags.SND_FILENAME));
				}
			}
		}

		/// <summary>
		/// convert volume step to volume value
		/// </summary>
		/// <param name="step">Vaild step value set dynamiclly by code.</param>
		/// <returns></returns>
		private uint GetVolumeLevel(uint step)
		{
			// With a minimum of 6553, a step minimum of 0 and 4766 per step, step 2 gives 6553 +
			// 9532 = 16085.
			uint volumeLevel = (uint)
				(min_volume + (step - min_step) * volume_per_step);

			return volumeLevel;
		}

		/// <summary>
		/// convert volume to volume step 
		/// </summary>
		/// <param name="level">16 bits volume level</param>
		/// <returns></returns>
		private uint GetVolumeStep(ushort level)
		{
			// This inverts GetVolumeLevel, with the result truncated down to a whole step. A level
			// below min_volume gives a negative value before the uint cast.
			uint volumeStep = (uint)(min_step + ((level - min_volume) / volume_per_step));

			return volumeStep;
		}

		public uint GetVolume()
		{
			uint volumeStep = 0, devVolume = 0;

			WinCEWaveOutGetVolume(IntPtr.Zero, out devVolume);

			UInt16 volume = (UInt16)(devVolume & 0xffff);

			volumeStep = GetVolumeStep(volume);

			return volumeStep;			
		}
		
		public CoreGuiEnum.OnOffStatus MuteState
		{
			get{return mute_state;}
			set
			{
				if (mute_state != value)
				{
					// Muting applies the zero level before mute_state is set to ON, because
					// SetVolume skips the device while muted. Unmuting clears the state before
					// restoring for the same reason.
					if (value == CoreGuiEnum.OnOffStatus.On)
					{
						Mute();
						mute_state = value;
					}
					else
					{
						mute_state = value;
						UnMute();
					}
				}
			}
		}
		
		private void Mute()
		{
			processing_mute = true;
			SetVolume(0);
			processing_mute = false;
		}
		
		private void UnMute()
		{
			SetVolume(vol);
		}

		//Volume related properties        
		internal IValidator<int> VolumeValidator { get; set; }

		uint vol = 0;
		int min_volume;
		int max_volume;
		int min_step;
		float volume_per_step;
		ZENDARO.Core.View.CoreGuiEnum.OnOffStatus mute_state = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus.Off;
		bool processing_mute;
	}
}
