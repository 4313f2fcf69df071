// GlobalInf's quality rules and the first-launch mute, the daily-task picker, and ReadTXT.
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Checks GlobalInf's quality choice against screen size and memory, the muting of the worst
/// devices on first start, the task picker and the text table reader. The assembly attribute above
/// runs every test in order, since Screen, SystemInfo, GlobalInf and PlayerPrefs are shared
/// statics.
/// </summary>
public class CoreTests
{
    static Quality Detect(int w, int h, int mem, int gmem)
    {
        Screen.width = w; Screen.height = h;
        SystemInfo.systemMemorySize = mem; SystemInfo.graphicsMemorySize = gmem;
        // With hasInit false, CurrentQuality is worked out again from the values just set.
        GlobalInf.hasInit = false;
        Quality q = GlobalInf.CurrentQuality;
        // The default device is put back, so later tests see 1280x720 with 2048 and 512.
        Screen.width = 1280; Screen.height = 720; SystemInfo.systemMemorySize = 2048; SystemInfo.graphicsMemorySize = 512;
        GlobalInf.hasInit = false;
        return q;
    }

    [Fact]
    public void QualityFollowsScreenAndMemory()
    {
        Assert.Equal(Quality.High, Detect(1280, 720, 2048, 512));
        Assert.Equal(Quality.Medium, Detect(1280, 720, 1024, 256));
        Assert.Equal(Quality.Low, Detect(1280, 720, 256, 128));
        Assert.Equal(Quality.Worst, Detect(1280, 720, 128, 64));
        Assert.Equal(Quality.Worst, Detect(320, 240, 300, 200));
        Assert.Equal(Quality.Low, Detect(320, 240, 512, 256));
        Assert.Equal(Quality.Worst, Detect(480, 320, 1024, 64));
        Assert.Equal(Quality.Medium, Detect(480, 320, 512, 128));
    }

    [Fact]
    public void LowQualityCapsShaderLevel()
    {
        Detect(1280, 720, 256, 128);
        Assert.Equal(201, Shader.globalMaximumLOD);
        Detect(1280, 720, 2048, 512);
        Assert.Equal(301, Shader.globalMaximumLOD);
    }

    [Fact]
    public void WorstDeviceStartsMutedAndStaysMuted()
    {
        Engine.Reset();
        PlayerPrefs.filePath = System.IO.Path.GetTempFileName();
        typeof(GlobalInf).GetField("issetbegin", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        GlobalInf.ismusic = true; GlobalInf.issfx = true;
        Detect(1280, 720, 128, 64);
        // Detect has restored the defaults, so the worst-device values are set again before
        // SetBegin reads them.
        Screen.width = 1280; SystemInfo.systemMemorySize = 128; SystemInfo.graphicsMemorySize = 64;
        GlobalInf.hasInit = false;
        GlobalInf.SetBegin();
        Assert.False(GlobalInf.ismusic);
        Assert.False(GlobalInf.issfx);
        Assert.Equal(0, PlayerPrefs.GetInt("musicstate", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("sfxstate", 1));
        SystemInfo.systemMemorySize = 2048; SystemInfo.graphicsMemorySize = 512;
        GlobalInf.hasInit = false;
        GlobalInf.ismusic = true; GlobalInf.issfx = true;
    }

    [Fact]
    public void TaskPickerOnlyPicksUnlockedTasks()
    {
        Engine.Reset();
        taskdatacontroller tasks = new GameObject("tasks").AddComponent<taskdatacontroller>();
        tasks.unlocklevel = new[] { 1, 3, 5, 1, 9, 9, 9, 9, 9, 9, 9, 9, 9, 9, 4 };
        // A fixed seed makes the 200 picks repeat the same way each run.
        Random.InitState(7);
        System.Collections.Generic.HashSet<int> seen = new System.Collections.Generic.HashSet<int>();
        for (int i = 0; i < 200; i++) seen.Add(tasks.produceOneTask(3));
        // At level 3, only indexes 0, 1 and 3 have unlock levels of 3 or lower; index 14 needs 4.
        Assert.Equal(new[] { 0, 1, 3 }, new System.Collections.Generic.SortedSet<int>(seen));
        tasks.unlocklevel[3] = 9;
        // At level 1, only index 0 is left once index 3 is raised to 9.
        Assert.Equal(0, tasks.produceOneTask(1));
    }

    [Fact]
    public void ReadTxtSplitsRowsAndColumns()
    {
        Engine.Reset();
        ReadTXT reader = new GameObject("reader").AddComponent<ReadTXT>();
        reader.InitArray("levelexp");
        Assert.Equal("24", reader.array[24][0].Trim());
        Assert.Equal(100, reader.GetInt(1, 1));
        Assert.True(reader.GetFloat(24, 1) > reader.GetFloat(2, 1));
    }
}
