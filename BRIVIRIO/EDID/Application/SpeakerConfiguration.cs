using System.Collections.ObjectModel;

namespace BRIVIRIO.EDID.Application;

public class SpeakerConfiguration(IEnumerable<EdidSpeaker> speakers)
{
    /// <summary>
    /// Gets the number of speakers.
    /// </summary>
    public int SpeakerCount
    {
        // Paired entries add two speakers and single ones add one, so FL_FR, LFE and FC give 4.
        get
        {
            var acc = 0;
            foreach (var speaker in Speakers)
            {
                acc += speaker switch
                {
                    EdidSpeaker.LFE or EdidSpeaker.TC or EdidSpeaker.RC or EdidSpeaker.FC or EdidSpeaker.FCH => 1,
                    _ => 2
                };
            }
            return acc;
        }
    }

    /// <summary>
    /// Gets the flags that are being used by this setup.
    /// </summary>
    public ReadOnlyCollection<EdidSpeaker> Speakers { get; private set; } = new (speakers.ToList());

    /// <summary>
    /// Validates if the speaker had been set.
    /// </summary>
    public bool ValidateUsed(EdidSpeaker speaker)
    {
        return Speakers.Contains(speaker);
    }

    /// <summary>
    /// Creates a speaker layout by the more 'normal' way of interpreting it.
    /// </summary>
    public static SpeakerConfiguration CreateByAuto(int count)
    {
        var setup = new List<EdidSpeaker>();
        switch (count)
        {
            case 1: // Mono
                setup.Add(EdidSpeaker.FC);
                break;
            case 2: // Stereo
                setup.Add(EdidSpeaker.FL_FR);
                break;
            case 3: // 2.1 Surround Sound
                setup.Add(EdidSpeaker.FL_FR);
                setup.Add(EdidSpeaker.LFE);
                break;
            case 4: // 3.1 Surround Sound
                setup.Add(EdidSpeaker.FL_FR);
                setup.Add(EdidSpeaker.LFE);
                setup.Add(EdidSpeaker.FC);
                break;
            case 5: // 4.1 Surround Sound
                // 4.1 uses the rear pair rather than the centre, giving 2 + 1 + 2 = 5.
                setup.Add(EdidSpeaker.FL_FR);
                setup.Add(EdidSpeaker.LFE);
                setup.Add(EdidSpeaker.RL_RR);
                break;
            case 6: // 5.1 Surround Sound
                setup.Add(EdidSpeaker.FL_FR);
                setup.Add(EdidSpeaker.LFE);
                setup.Add(EdidSpeaker.FC);
                setup.Add(EdidSpeaker.RL_RR);
                break;
            case 7: // 6.1 Surround Sound
                setup.Add(EdidSpeaker.FL_FR);
                setup.Add(EdidSpeaker.LFE);
                setup.Add(EdidSpeaker.FC);
                setup.Add(EdidSpeaker.RL_RR);
                // Rear centre is a single speaker, taking 5.1 from 6 to 7.
                setup.Add(EdidSpeaker.RC);
                break;
            case 8: // 7.1 Surround Sound
                setup.Add(EdidSpeaker.FL_FR);
                setup.Add(EdidSpeaker.LFE);
                setup.Add(EdidSpeaker.FC);
                setup.Add(EdidSpeaker.RL_RR);
                // 7.1 adds a second rear pair to 5.1, giving 8.
                setup.Add(EdidSpeaker.RLC_RRC);
                break;
        }

        return new SpeakerConfiguration(new ReadOnlyCollection<EdidSpeaker>(setup));
    }
}
