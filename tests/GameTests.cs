using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// 每个测试都从启动程序搭好的场景开始，像玩家一样一行一行地操作
/// </summary>
public class GameTests
{
    StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        SceneManager.build = Play.Build;
        SceneManager.LoadScene(1);
        SceneManager.Frame();
    }

    void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Play.Line(line);
            SceneManager.Frame();
        }
    }

    Transform Find(string path) => Play.canvas.transform.Find(path);
    bool Shown(string path) => Find(path).gameObject.activeInHierarchy;
    string Text(string path) => Find(path).GetComponent<Text>().text;
    string Icon() => Find("Music").GetComponent<Image>().sprite.name;

    [Fact]
    public void StartScreen()
    {
        Assert.True(Shown("Start"));
        Assert.False(Shown("Question"));
        Assert.Equal("声音开", Icon());
    }

    [Fact]
    public void SoundButtonMutesMusic()
    {
        AudioSource bg = Camera.main.transform.Find("BG").GetComponent<AudioSource>();
        Run("Music");
        Assert.Equal("声音关", Icon());
        Assert.True(bg.mute);
        Run("Music");
        Assert.Equal("声音开", Icon());
        Assert.False(bg.mute);
    }

    [Fact]
    public void LinksOpen()
    {
        Run("Start/Other/WhatDoYouDo/AddFriend", "Start/Other/WhatDoYouDo/OpenGame");
        string[] lines = output.ToString().Split('\n');
        Assert.Contains("[url] https://group.example/join", output.ToString());
        Assert.Contains("[url] https://store.example/app/1", output.ToString());
        Assert.Equal(2, lines.Count(l => l == "[sound] Click"));
    }

    [Fact]
    public void RankOpens()
    {
        Run("Start/Rank");
        Assert.True(Shown("Rank"));
    }

    [Fact]
    public void KeyKOpensBullets()
    {
        Run("K");
        Assert.True(Shown("Bullet"));
    }
}
