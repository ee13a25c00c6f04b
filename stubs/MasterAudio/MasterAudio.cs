// Stand-in for MasterAudio: the sound device, recording each sound played while the mixer is not muted.
using System.Collections.Generic;

namespace DarkTonic.MasterAudio {

	public class MasterAudio {

		public static bool MixerMuted;
		public static bool PlaylistsMuted;
		public static List<string> PlayedSounds = new List<string>();

		public static void PlaySoundAndForget (string soundName) {
			if (!MixerMuted) PlayedSounds.Add(soundName);
		}
	}
}
