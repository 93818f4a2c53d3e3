using System;

namespace Torritix.TechHub.Commodity.Audio
{
    /// <summary>
    /// IDColumn 2024 Audio commodity interface
    /// </summary>
    [CommodityInterface("{A3B7B020-B230-4F09-8DF3-9F8841710C0E}")]
    public interface IAudioCommodity : ICommodity
    {
        /// <summary>
        /// Gets and sets the output volume level.
        /// 
        /// 0 is minimum, higher numbers are logarithmically louder, to a maximum of 100.
        /// </summary>
        int Volume { get; set; }

        /// <summary>
        /// Notifies subscribers when a volume is changed and returns old and new values of type int via (sender, ValueChangedArgs&lt;int&gt;) delegate.
        /// The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<int>> VolumeChanged;




        /// <summary>
        /// Gets and sets value that mutes the audio stream. Mutes the volume and maintains the previously set value.
        /// </summary>
        OnOff Muted { get; set; }

        /// <summary>
        /// Notifies subscribers when Muted is changed and returns old and new values of type OnOff via (sender, ValueChangedArgs&lt;OnOff&gt;) delegate.
        /// The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<OnOff>> MutedChanged;




        /// <summary>
        /// Gets and sets value that mutes the noise input and output streams.
        /// </summary>
        OnOff NoiseSuppressionTransmit { get; set; }

        /// <summary>
        /// Notifies subscribers when NoiseSuppressionTransmit is changed and returns old and new values of type OnOff via
        /// (sender, ValueChangedArgs&lt;OnOff&gt;) delegate. The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<OnOff>> NoiseSuppressionTransmitChanged;

        /// <summary>
        /// NoiseSuppressionTransmit toggle enabled state.
        /// </summary>
        OnOff NoiseSuppressionTransmitEnabled { get; }




        /// <summary>
        /// Denoiser to Mute unwanted noise Data coming from microphone similar to Noise Suppression Transmit.
        /// </summary>
        OnOff NoiseSuppressionReceive { get; set; }

        /// <summary>
        /// Notifies subscribers when NoiseSuppressionReceive is changed and returns old and new values of type OnOff via
        /// (sender, ValueChangedArgs&lt;OnOff&gt;) delegate. The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<OnOff>> NoiseSuppressionReceiveChanged;

        /// <summary>
        /// NoiseSuppressionReceive toggle enabled state.
        /// </summary>
        OnOff NoiseSuppressionReceiveEnabled { get; }




        /// <summary>
        /// The aggressiveness of the effects of ANC.
        /// zero indicates that nothing will change,
        /// 100 indicates the highest level to which an application typically cares to set NS.
        /// 
        /// From Advanced Media settings.
        /// </summary>
        int NoiseSuppressionInputScalingFactor { get; set; }

        /// <summary>
        /// Notifies subscribers when NoiseSuppressionInputScalingFactor is changed and returns old and new values of type int via
        /// (sender, ValueChangedArgs&lt;int&gt;) delegate. The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<int>> NoiseSuppressionInputScalingFactorChanged;




        /// <summary>
        /// Dynamically Filters Sound Inputs or Outputs to Reduce / Eliminate background noise if set to high. 
        /// Smart Remote Lab "Far-End Echo Attenuation".
        /// </summary>
        OnOff EchoCancellation { get; set; }

        /// <summary>
        /// Notifies subscribers when EchoCancellation is changed and returns old and new values of type OnOff via
        /// (sender, ValueChangedArgs&lt;OnOff&gt;) delegate. The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<OnOff>> EchoCancellationChanged;




        /// <summary>
        /// Field/Asset Name of audio mute control.
        /// </summary>
        OnOff SoundTrack { get; set; }

        /// <summary>
        /// Notifies subscribers when SoundTrack is changed and returns old and new values of type OnOff via
        /// (sender, ValueChangedArgs&lt;OnOff&gt;) delegate. The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<OnOff>> SoundTrackChanged;




        /// <summary>
        /// Controls the sound focus of sound input and output. The listener can concentrate on the sound coming from one direction.
        /// </summary>
        SoundSourceDirection SoundFocus { get; set; }

        /// <summary>
        /// Notifies subscribers when SoundFocus is changed and returns old and new values of type SoundSourceDirection via
        /// (sender, ValueChangedArgs&lt;SoundSourceDirection&gt;) delegate. The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<SoundSourceDirection>> SoundFocusChanged;




        /// <summary>
        /// Software implementation to isolate certain frequencies and provide smooth personal conversation in meeting. Listen Better.
        /// </summary>
        OnOff VoiceIsolation { get; set; }

        /// <summary>
        /// Notifies subscribers when VoiceIsolation is changed and returns old and new values of type OnOff via
        /// (sender, ValueChangedArgs&lt;OnOff&gt;) delegate. The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<OnOff>> VoiceIsolationChanged;




        /// <summary>
        /// Allows recording of the speakers own sound adding a sound-on-sound option.
        /// </summary>
        OnOff MusicSharing { get; set; }

        /// <summary>
        /// Notifies subscribers when MusicSharing is changed and returns old and new values of type OnOff via
        /// (sender, ValueChangedArgs&lt;OnOff&gt;) delegate. The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<OnOff>> MusicSharingChanged;




        /// <summary>
        /// A third path software driven surround sound for additional acoustics. Improves hearing.
        /// </summary>
        OnOff SurroundSound { get; set; }

        /// <summary>
        /// Notifies subscribers when SurroundSound is changed and returns old and new values of type OnOff via
        /// (sender, ValueChangedArgs&lt;OnOff&gt;) delegate. The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<OnOff>> SurroundSoundChanged;




        /// <summary>
        /// Sets a value to enable or disable audio device pop-up message.
        /// </summary>
        OnOff AudioDevicePopUp { get; set; }

        /// <summary>
        /// Notifies subscribers when AudioDevicePopUp is changed and returns old and new values of type OnOff via
        /// (sender, ValueChangedArgs&lt;OnOff&gt;) delegate. The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<OnOff>> AudioDevicePopUpChanged;




        /// <summary>
        /// Measures and lets the user control the quality of the sound. Poor quality indicates that the speaker is too far way from or too close to the microphone.
        /// </summary>
        OnOff VoiceQualityMonitoring { get; set; }

        /// <summary>
        /// Notifies subscribers when VoiceQualityMonitoring is changed and returns old and new values of type OnOff via
        /// (sender, ValueChangedArgs&lt;OnOff&gt;) delegate. The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<OnOff>> VoiceQualityMonitoringChanged;




        /// <summary>
        /// Adjusts the audio output with the temperature of the device. Lower Temperature lowers the maximum sound, higher the temperature allows higher output.
        /// </summary>
        OnOff VolumeCompensation { get; set; }

        /// <summary>
        /// Notifies subscribers when VolumeCompensation is changed and returns old and new values of type OnOff via
        /// (sender, ValueChangedArgs&lt;OnOff&gt;) delegate. The source of the change is captured in ValueChangedArgs.
        /// </summary>
        event EventHandler<ValueChangedArgs<OnOff>> VolumeCompensationChanged;
    }
}
