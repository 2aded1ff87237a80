/*
 * Audio sampling rates from 32 kHz up to 192 kHz, numbered from 0.
 */
namespace BRIVIRIO;

public enum SamplingRate
{
  Frequency32_kHz, Frequency44_1kHz, Frequency48_kHz, Frequency88_2kHz, Frequency96_kHz, Frequency176_4kHz, Frequency192kHz
}
