/*
 * Exercises CommonSoundPlayer: playing clips, skipping a sound effect that repeats within 50 ms,
 * stopping effects by tag, and dropping sounds that are not on a keep list. A clip must be
 * registered with addSound before playBGM accepts it, while "button" plays without registration.
 * Plays are counted from EngineHost.PlayedClips.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests {
	static CommonSoundPlayer S => CommonSoundPlayer.Instance;
	// The player's sources: 0 SE, 1 BGM.
	static AudioSource Src(int i) => S.GetComponents<AudioSource>()[i];
	static int Played(string n) => EngineHost.PlayedClips.Count(c => c == n);

	[Fact]
	public void CommonButtonAndBundleBgmPlay() {
		Harness.Boot(Scenes.First);
		Assert.True(S.playSE("button"));
		Assert.Equal(1, Played("button"));
		Assert.False(S.playBGM("bgm_cafe")); // not added yet
		S.addSound("bgm_cafe");
		Assert.True(S.playBGM("bgm_cafe"));
		Assert.True(Src(1).isPlaying);
		Assert.Equal(1, Played("bgm_cafe"));
		S.stopBGM();
		Assert.False(Src(1).isPlaying);
		Harness.NoErrors();
	}

	[Fact]
	public void SeRepeatWithin50msIsSkippedAndStopSeGoesByTag() {
		Harness.Boot(Scenes.First);
		S.addSound("se_door");
		EngineHost.Tick();
		Assert.True(S.playSE("se_door", "scriptSE"));
		// The repeat still returns true but is not played, so the count stays at 1. After 0.1 s
		// the same clip plays again.
		Assert.True(S.playSE("se_door"));
		Assert.Equal(1, Played("se_door"));
		EngineHost.Run(0.1f);
		Assert.True(S.playSE("se_door", "scriptSE"));
		Assert.Equal(2, Played("se_door"));
		// stopSE with a tag other than the one the effect was played with leaves source 0 playing.
		S.stopSE("other");
		Assert.True(Src(0).isPlaying);
		S.stopSE("scriptSE");
		Assert.False(Src(0).isPlaying);
	}

	[Fact]
	public void RemoveNotHaveListKeepsListedAndBgm() {
		Harness.Boot(Scenes.First);
		foreach (string n in new[] { "bgm_cafe", "bgm_love", "se_door" }) S.addSound(n);
		S.playBGM("bgm_cafe");
		S.removeNotHaveList(new HashSet<string> { "se_door" });
		Assert.Equal(new[] { true, true, false }, new[] { S.containsKey("se_door"), S.containsKey("bgm_cafe"), S.containsKey("bgm_love") });
		// A null keep list removes se_door, but the playing BGM stays registered.
		S.removeNotHaveList(null);
		Assert.Equal(new[] { false, true }, new[] { S.containsKey("se_door"), S.containsKey("bgm_cafe") });
		Assert.True(S.playSE("button"));
	}
}
