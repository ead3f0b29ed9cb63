/*
 * Video ad source: init flag, availability check, play, reporting through CallbackVideo.
 */
using System;

public interface IVideoAdProvider
{
	Action<bool> CallbackVideo { get; set; }
	bool Initialized { get; set; }
	void InitVideo();
	bool HasVideo();
	bool PlayVideo();
}
