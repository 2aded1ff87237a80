/*
 * Two refresh rate choices: 60 Hz is value 0 and 50 Hz is value 1.
 */
namespace BRIVIRIO.EDID.Application;

public enum Framerate
{
	_60Hz,
	_50Hz
}
