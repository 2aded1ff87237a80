/*
 * Audio sample rates numbered 1 to 7 in rising order, with Off as 0.
 */
namespace BRIVIRIO.EDID.Application;

public enum SamplingFrequency
{
    Off = 0,
    _32kHz = 1,
    _44_1kHz = 2,
    _48kHz = 3,
    _88_2kHz = 4,
    _96kHz = 5,
    _176_4kHz = 6,
    _192kHz = 7,
}
