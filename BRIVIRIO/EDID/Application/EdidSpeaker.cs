namespace BRIVIRIO.EDID.Application;

/// <summary>
/// Each entry names one speaker or one left and right pair; SpeakerCount relies on that split.
/// </summary>
public enum EdidSpeaker
{
    FL_FR, // Front Left / Front Right
    LFE, // Sub woofer
    FC, // Center
    RL_RR, // Rear Left / Rear Right
    RC, // Rear Center
    FLC_FRC, // Front Left Center / Front Right Center
    RLC_RRC, // Rear Left Center / Rear Right Center
    FLW_FRW, // Front Left Wide / Front Right Wide
    FLH_FRH, // Front Left High / Front Right High
    TC, // Top Center
    FCH, // Front Center Height
}
