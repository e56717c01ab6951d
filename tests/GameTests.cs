/*
 * xUnit tests that play the game through Play.Line and SceneManager.Frame, the way a player would.
 * The constructor redirects console output into a buffer, so the sound, link and clipboard lines
 * printed by the engine classes can be checked, and then builds a fresh scene. Tests run one at a
 * time because the scene, the console and the stored scores are static, and the stored scores
 * carry over from test to test. Answer remembers the first reply to each question, so a repeated
 * question can be answered the same way to keep going, or differently to end the round.
 */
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
    /// <summary>
    /// The end screen's report field, which holds the statement and the penalty.
    /// </summary>
    const string Report = "End/Image/Scroll View/Viewport/Content/InputField";
    StringWriter output = new StringWriter();
    //每个问题第一次的答案
    Dictionary<string, string> said = new Dictionary<string, string>();
    /// <summary>
    /// Text of the answer most recently clicked by Answer.
    /// </summary>
    string last;

    public GameTests()
    {
        // xUnit makes a new instance for each test, so each test captures only its own output.
        Console.SetOut(output);
        SceneManager.build = Play.Build;
        // LoadScene plus one Frame clears the objects and rebuilds the scene. PlayerPrefs and the
        // Bmob rows are not cleared.
        SceneManager.LoadScene(1);
        SceneManager.Frame();
    }

    /// <summary>
    /// Runs one frame after each line, so Update reacts before the next line is applied.
    /// </summary>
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
    string Field(string path) => Find(path).GetComponent<InputField>().text;
    string Icon() => Find("Music").GetComponent<Image>().sprite.name;
    string[] Answers() => Enumerable.Range(1, 4).Select(i => Text("Question/BG/Answer" + i + "/Text")).ToArray();
    /// <summary>
    /// Takes the number on the first line; for example, "当前分数:2\n最高纪录:5" gives 2.
    /// </summary>
    int Score() => int.Parse(Text("Question/Top/Score").Split('\n')[0].Split(':')[1]);

    /// <summary>
    /// 回答当前问题：问过的答一样的，change 为真时换一个；返回这题是不是问过的
    /// </summary>
    bool Answer(bool change = false)
    {
        string question = Text("Question/Image/Question");
        string[] answers = Answers();
        bool again = said.ContainsKey(question);
        if (again)
        {
            Assert.Contains(said[question], answers);
        }
        // A new question takes the first answer. A repeated one takes the first answer whose match
        // with the remembered text differs from change. With answers [x, y, z, w] and y
        // remembered, change false picks index 1 and change true picks index 0.
        int k = again ? Array.FindIndex(answers, a => (a == said[question]) != change) : 0;
        // TryAdd keeps the first reply for a question, while last is updated on every call.
        said.TryAdd(question, last = answers[k]);
        Run("Question/BG/Answer" + (k + 1));
        return again;
    }

    /// <summary>
    /// 开一局，问题再次出现时答得不一样
    /// </summary>
    void Lose()
    {
        Run("Start/Start");
        // Answers until a repeated question gets a different answer, which must end the round.
        while (!Answer(true))
        {
        }
        Assert.True(Shown("End"));
    }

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
        // Each link button plays the click sound once.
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

    [Fact]
    public void StartShowsFirstQuestion()
    {
        Run("Start/Start");
        Assert.False(Shown("Start"));
        Assert.NotEmpty(Text("Question/Image/Question"));
        Assert.Equal(4, Answers().Distinct().Count());
        Assert.StartsWith("当前分数:1\n最高纪录:", Text("Question/Top/Score"));
    }

    [Fact]
    public void AnswerGivesNextQuestionAndTime()
    {
        Run("Start/Start");
        Image timer = Find("Question/Image/TimerBG/Timer").GetComponent<Image>();
        // Lets the timer drain for a while, so the refill after answering is measurable.
        Thread.Sleep(300);
        SceneManager.Frame();
        float before = timer.fillAmount;
        string question = Text("Question/Image/Question");
        Answer();
        Assert.NotEqual(question, Text("Question/Image/Question"));
        Assert.StartsWith("当前分数:2", Text("Question/Top/Score"));
        Assert.True(timer.fillAmount > before);
    }

    [Fact]
    public void QuestionAskedAgain()
    {
        Run("Start/Start");
        // Answers until a question repeats, answering it the same way, and the round must go on.
        // The second loop counts each new question before the inconsistent answer ends the round.
        while (!Answer())
        {
        }
        Assert.False(Shown("End"));
        int score = Score();
        while (!Answer(true))
        {
            score++;
        }
        Assert.StartsWith("本次分数:" + score, Text("End/Image/Scroll View/Title"));
        Assert.Contains("拘留查看", Text("End/Image/Scroll View/Title"));
        Assert.StartsWith("你的陈述是", Field(Report));
        Assert.Contains("你的答案是:<color=blue>" + last + "</color>", Field(Report));
    }

    [Fact]
    public void TimeRunsOut()
    {
        Run("Start/Start");
        Stopwatch clock = Stopwatch.StartNew();
        // Runs frames for up to six seconds. The round is expected to end on time, between four
        // and six seconds in.
        while (!Shown("End") && clock.Elapsed.TotalSeconds < 6)
        {
            Thread.Sleep(50);
            SceneManager.Frame();
        }
        Assert.InRange(clock.Elapsed.TotalSeconds, 4, 6);
        Assert.EndsWith("\n\n惩处:行政拘留", Field(Report));
        Assert.DoesNotContain("你的陈述是", Field(Report));
    }

    [Fact]
    public void AllAnsweredClearsYou()
    {
        Run("Start/Start");
        string first = Text("Question/Image/Question");
        // Always answering consistently, the round ends only after all 55 distinct questions. The
        // 200-iteration cap stops the loop if it never ends.
        for (int i = 0; i < 200 && !Shown("End"); i++)
        {
            Answer();
        }
        Assert.Equal(55, said.Count);
        Assert.Contains("嫌疑解除", Text("End/Image/Scroll View/Title"));
        Assert.StartsWith("你的陈述是：\n\n你说自己在" + said[first] + "上认识的女朋友，", Field(Report));
        Assert.EndsWith("请继续。", Field(Report));
    }

    [Fact]
    public void NewGameShowsHighScore()
    {
        // Read before the round, since the round itself may raise the record.
        int max = PlayerPrefs.GetInt("MAX");
        Lose();
        // Takes the number between the first ':' and the next '<' in the title.
        int score = int.Parse(Text("End/Image/Scroll View/Title").Split(':')[1].Split('<')[0]);
        Run("End/NewGame");
        Assert.True(Shown("Question"));
        Assert.Equal("当前分数:1\n最高纪录:" + Math.Max(max, score), Text("Question/Top/Score"));
    }

    [Fact]
    public void ReturnMainShowsStart()
    {
        Lose();
        Run("End/ReturnMain");
        Assert.True(Shown("Start"));
        Assert.False(Shown("Question"));
        Assert.False(Shown("End"));
    }

    [Fact]
    public void CopyReport()
    {
        Lose();
        Run("End/Copy");
        Assert.Contains("[clipboard] " + Field(Report), output.ToString());
    }

    [Fact]
    public void NicknameUploadsScore()
    {
        Lose();
        // Each invalid nickname must leave the name panel open and show its tip.
        foreach ((string name, string tip) in new[] { ("", "昵称不能为空"), ("八个字符的昵称呀", "昵称最多七个字符"), ("a*b", "不能含有特殊字符*#/?") })
        {
            Run("End/BG/InputField=" + name, "End/BG/InputField/Sure");
            Assert.Equal(tip, Text("Tip"));
            Assert.True(Shown("End/BG"));
        }
        Run("End/BG/InputField=阿明", "End/BG/InputField/Sure");
        Assert.False(Shown("End/BG"));
        int first = Score();
        // Forgetting the first round's answers keeps its questions from counting as repeats in the
        // second round.
        said.Clear();
        Run("End/NewGame");
        //第二局分数更高才答错
        while (!Shown("End"))
        {
            Answer(Score() > first);
        }
        // The nickname field keeps its text across rounds.
        Assert.Equal("阿明", Field("End/BG/InputField"));
        Run("End/BG/InputField=阿红", "End/BG/InputField/Sure", "End/ReturnMain", "Start/Rank");
        // Rank lines read "rank name score", so the second field is the name. The second nickname,
        // from the higher round, must be listed above the first.
        List<string> names = Text("Rank").Split('\n').Select(r => r.Split(' ')[1]).ToList();
        Assert.InRange(names.IndexOf("阿红"), 0, names.IndexOf("阿明") - 1);
    }
}
