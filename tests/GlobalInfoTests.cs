/*
 * Checks that the difficulty and both volumes, each as a level and an id, written through
 * GlobalInfo, come back from the same PlayerPrefs file. The engine boots a scene named Empty with
 * a scene builder that accepts any name. The second Load re-reads the file before the asserts.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GlobalInfoTests
{
	[Fact]
	public void DifficultyAndVolumesSavedThroughPlayerPrefsAreReadBackFromTheFile()
	{
		string file = Path.GetTempFileName();
		PlayerPrefs.Load(file);
		Engine.SceneBuilder = name => true;
		Engine.Boot("Empty");
		GlobalInfo info = GlobalInfo.Instance();
		info.SetGameDifficulty(GlobalInfo.GameDifficulty.Elite);
		info.SaveSfxVolume(0.4f);
		info.SaveSfxVolumeId(2);
		info.SaveBgmVolume(0.7f);
		info.SaveBgmVolumeId(3);

		PlayerPrefs.Load(file);

		Assert.Equal(GlobalInfo.GameDifficulty.Elite, info.LoadDifficulty());
		Assert.Equal(0.4f, info.LoadSfxVolume());
		Assert.Equal(2, info.LoadSfxVolumeId());
		Assert.Equal(0.7f, info.LoadBgmVolume());
		Assert.Equal(3, info.LoadBgmVolumeId());
		File.Delete(file);
	}
}
