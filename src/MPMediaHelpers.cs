/// <summary>
/// Music player playback, repeat and shuffle modes, each numbered implicitly from 0.
/// </summary>
public enum MP_MusicPlaybackState{ 
	Stopped, 
	Playing,
	Paused,
	MPMInterrupted,
	SeekingForward,
	SeekingBackward
}


public enum MP_MusicRepeatMode{
	Default,
	None,
	One,
	All
}

public enum MP_MusicShuffleMode{
	Default,
	Off,
	Songs,
	Albums
}
