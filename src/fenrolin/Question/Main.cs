/*
 * Runs a timed quiz in which the player's own earlier answers become the answer key. StartGame
 * builds the question list from a text resource and picks a sorted set of score values.
 * NextQuestion either moves on to the next unseen question or, when the score reaches one of those
 * values, asks an already answered one again. Answer records each first answer in a dictionary and
 * checks repeats against it. Update drains a per-question deadline set by GetNextTime, and a
 * timeout, a mismatch or running past the last question leads through End or Win to CreateBook,
 * which writes a report from the recorded answers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// 游戏关键实现
/// </summary>
public class Main : MonoBehaviour
{
    //问题的列表
    private List<Question> list;

    //可能会出现的错误答案序号
    private List<int> target = new List<int>();

    //接下来的问题
    private Question question = new Question();

    //已经回答的问题
    private Dictionary<string, string> dic = new Dictionary<string, string>();

    //最近回答的三个问题
    private Queue<string> repeat = new Queue<string>();

    /// <summary>
    /// Replaced with a fresh Player on every StartGame; its score counts questions shown, including
    /// repeats, and its num is the index of the next unseen question in list.
    /// </summary>
    public Player player;

    /// <summary>
    /// 下次思考时间
    /// </summary>
    private float deadline = float.PositiveInfinity;
    /// <summary>
    /// 思考总时长
    /// </summary>
    private float thinkTime = 100;
    /// <summary>
    /// 音乐播放源
    /// </summary>
    AudioSource source;
    /// <summary>
    /// 用于倒计时展示的UI
    /// </summary>
    Image image;
    /// <summary>
    /// 本次回答的答案
    /// </summary>
    string answer;

    /// <summary>
    /// 初始化界面并注册按钮，重玩时直接开始游戏
    /// </summary>
    void Start()
    {
        //初始化
        source = Camera.main.transform.Find("BG").GetComponent<AudioSource>();
        image = transform.Find("Question/Image/TimerBG/Timer").GetComponent<Image>();

        //主界面
        transform.Find("Start").gameObject.SetActive(true);
        transform.Find("Question").gameObject.SetActive(false);

        // Listeners are added once per scene load; replay and return both reload the scene, so
        // listeners are not stacked across runs.
        RegisterButton();
        // re is static, so it survives the reload triggered by the NewGame button and skips the
        // start screen; StartGame clears it again.
        if (re)
        {
            StartGame(true);
        }
        // The icon follows the mute state of the background source, so it matches the audio after
        // a reload.
        transform.Find("Music").GetComponent<Image>().sprite = Resources.Load<Sprite>(source.mute ? "声音关" : "声音开");
    }
    /// <summary>
    /// Set by the NewGame handler after SceneManager.LoadScene; the load completes on a later
    /// frame, so the new scene's Start still sees true.
    /// </summary>
    static bool re = false;
    void Update()
    {
        // Calls HelloBmob.manager.GetBulletScreen on the K key whatever screen is showing.
        if (Input.GetKeyDown(KeyCode.K))
        {
            HelloBmob.manager.GetBulletScreen();
        }
        //建议思考时间
        if (deadline > Time.realtimeSinceStartup)
        {
            // Before a game and after CreateBook, deadline is positive infinity, so this branch
            // runs with an infinite remaining time and neither the warning nor End fires.
            float time = deadline - Time.realtimeSinceStartup;
            if (time < 1)
            {
                // With under one second left the question image plays the Fl animation;
                // NextQuestion sets it back to Idle.
                transform.Find("Question/Image/Question/Image").GetComponent<Animator>().Play("Fl");
            }
            // The deadline carries 0.2 s of grace beyond thinkTime, so the ratio starts above 1
            // and Image clamps it to full: at thinkTime 3.5 the first frame gives 3.7 / 3.5 ≈
            // 1.06.
            image.fillAmount = time / thinkTime;
        }
        else
        {
            // Once the deadline passes, the run ends as a timeout; CreateBook resets deadline to
            // infinity, so this fires once.
            End(true);
        }
    }

    /// <summary>
    /// 更新问题
    /// </summary>
    /// <param name="first"></param>
    void NextQuestion(bool first=false)
    {
        //更新UI
        transform.Find("Question/Image/Question/Image").GetComponent<Animator>().Play("Idle");
        // GetNextTime runs before AddScore, so the time bracket uses the score before this
        // question: the first question, shown at score 1, is timed from score 0 and gets 4 s.
        deadline = GetNextTime();
        player.AddScore();
        int index = 0;
        bool use = false;
        // target holds the scores at which an answered question is asked again instead of a new
        // one; its values start at 4, so the first three questions are always new.
        if (target.Contains(player.GetScore()))
        {
            // Only new questions add to dic, so the answered questions are list[0] to
            // list[dic.Count - 1] and any index below dic.Count names one already answered; the
            // exclusive upper bound leaves out the most recently answered new question.
            index = UnityEngine.Random.Range(0, dic.Count - 1);
            int i = 0;
            // Range(0, 100) > 60 holds for 61 to 99, so in 39 of 100 cases rerolls draw from all
            // answered questions, and otherwise from a window starting ten below the first pick.
            int a = UnityEngine.Random.Range(0, 100) > 60 ? 0 : index - 10;
            if (a < 0)
            {
                a = 0;
            }
            // Rerolls while the pick is among the last three questions asked; after eleven rerolls
            // the loop stops and keeps its last pick unchecked.
            while (repeat.Contains(list[index].question))
            {
                index = UnityEngine.Random.Range(a, dic.Count - 1);
                i++;
                if (i>10)//为了避免错误的答案无穷无尽
                {
                    break;
                }
            }
            // use marks a repeat, whose earlier answer from dic must be among the choices.
            use = true;
        }
        else
        {
            // A new question takes the next unseen index and advances num; when that index equals
            // list.Count, CopyLibrary calls Win.
            index = player.GetNum();
            player.AddNum();
        }
        if (!first)
        {
            // first is true only on the replay path, where StartGame has just loaded list[0]; the
            // Start button path copies index 0 here a second time.
            CopyLibrary(index);
        }

        //答案的来源
        string[] vs = new string[4];
        if(use)
        {
            // For a repeat, the earlier answer is removed from the candidates first, so the three
            // decoys drawn below cannot duplicate it.
            question.answer.Remove(dic[question.question]);
        }
        int a1 = 0;
        string s = string.Empty;
        // Draws three distinct candidates and removes each as it is drawn; one more is drawn after
        // the loop, so a new question needs at least four candidates and a repeat at least five.
        for (int i = 0; i < 3; i++)
        {
            a1 = UnityEngine.Random.Range(0, question.answer.Count);
            string key = question.answer[a1];
            vs[i] = key;
            question.answer.Remove(key);
        }
        // s is a fourth candidate, used only for a new question.
        s = question.answer[UnityEngine.Random.Range(0, question.answer.Count)];
        // vs has four slots with three filled, so the new list ends with a null at index 3.
        question.answer = vs.ToList();
        a1 = UnityEngine.Random.Range(0, 4);
        if (use)
        {
            // Inserting at 0..3 pushes the null to index 4, so the four shown slots hold the three
            // decoys plus the earlier answer at a random position; the buttons read only indexes 0
            // to 3.
            question.answer.Insert(a1, dic[question.question]);
        }
        else
        {
            // A new question has no right answer; the null slot is filled with s, giving four
            // different candidates.
            for (int i = 0; i < question.answer.Count; i++)
            {
                if (question.answer[i]==null)
                {
                    question.answer[i] = s;
                }
            }
        }
        // CopyLibrary trims the queue before this, so repeat holds the last three questions asked.
        repeat.Enqueue(question.question);

        //看看空答案，重复答案
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // Editor-only check that logs a null slot or two equal answers among the four shown.
            for (int i = 0; i < 4; i++)
            {
                if (question.answer[i] == null)
                {
                    Debug.Log(question.answer[i] + "B" + i);
                }
                for (int j = 0; j < 4; j++)
                {
                    if(i!=j)
                    {
                        if (question.answer[i] == question.answer[j])
                        {
                            Debug.Log("A");
                        }
                    }
                }
            }
        }

        // The score text is refreshed after AddScore, so it already counts the question being
        // shown.
        UpdateUI();
        HelloBmob.manager.UseText(transform.Find("Question/Image/Question"), question.question);
        HelloBmob.manager.UseText(transform.Find("Question/BG/Answer1/Text"), question.answer[0]);
        HelloBmob.manager.UseText(transform.Find("Question/BG/Answer2/Text"), question.answer[1]);
        HelloBmob.manager.UseText(transform.Find("Question/BG/Answer3/Text"), question.answer[2]);
        HelloBmob.manager.UseText(transform.Find("Question/BG/Answer4/Text"), question.answer[3]);

        //打乱位置
        for (int i = 0; i < 4; i++)
        {
            // Moving the answer objects among their siblings shuffles their on-screen order, while
            // the button for AnswerN still maps to question.answer[N-1]; even picks go to the
            // front and then straight to the end.
            int random = UnityEngine.Random.Range(1, 5);
            transform.Find("Question/BG/Answer" + random).SetAsFirstSibling();
            if (random % 2==0)
            {
                transform.Find("Question/BG/Answer" + random).SetAsLastSibling();
            }
        }

        //对按钮重新注册
        transform.Find("Question/BG/Answer1").GetComponent<Button>().onClick.RemoveAllListeners();
        // Listeners are cleared before new ones are added, so each button fires one handler.
        transform.Find("Question/BG/Answer2").GetComponent<Button>().onClick.RemoveAllListeners();
        transform.Find("Question/BG/Answer3").GetComponent<Button>().onClick.RemoveAllListeners();
        transform.Find("Question/BG/Answer4").GetComponent<Button>().onClick.RemoveAllListeners();
        // Each handler reads question.answer when clicked; question is one reused object, so the
        // handlers see the current question.
        transform.Find("Question/BG/Answer1").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            answer = question.answer[0];
            Answer();
        });
        transform.Find("Question/BG/Answer2").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            answer = question.answer[1];
            Answer();
        });
        transform.Find("Question/BG/Answer3").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            answer = question.answer[2];
            Answer();
        });
        transform.Find("Question/BG/Answer4").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            answer = question.answer[3];
            Answer();
        });
    }

    /// <summary>
    /// 更新问题
    /// </summary>
    /// <param name="index"></param>
    void CopyLibrary(int index)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Debug.Log(index + "+" + list.Count);
        }
        // Running past the last entry ends the run as a win, and question is not reloaded.
        if (index==list.Count)
        {
            Win();
            return;
        }
        // The candidates are copied with ToList, so the removals and reassignment in NextQuestion
        // leave the entry in list untouched.
        question.answer = list[index].answer.ToList();
        question.question = list[index].question;

        //留下一波印象
        if (repeat.Count > 2)
        {
            // Trims to two entries here because NextQuestion enqueues the new question right
            // after, keeping at most three.
            repeat.Dequeue();
        }
    }

    /// <summary>
    /// 更新答案
    /// </summary>
    void Answer()
    {
        // Every click plays the camera's Music sound before any check.
        Camera.main.GetComponent<Music>().Play();
        // A question already in dic is a repeat, and the click must match the first answer given;
        // for a new question, whatever is picked becomes its answer.
        if (dic.ContainsKey(question.question))
        {
            if (dic[question.question]==answer)
            {
                NextQuestion();
            }
            else
            {
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    Debug.Log(dic[question.question]);
                }
                // A mismatch ends the run as a loss; CreateBook shows both the clicked answer and
                // the recorded one.
                End(false);
            }
        }
        else
        {
            dic.Add(question.question,answer);
            NextQuestion();
        }
    }
    /// <summary>
    /// 为按钮注册监听事件
    /// </summary>
    void RegisterButton()
    {
        transform.Find("Start/Introduce").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Camera.main.GetComponent<Music>().Play();
        });
        transform.Find("Start/WhatDoYouDo").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Camera.main.GetComponent<Music>().Play();
        });
        transform.Find("End/Submit").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Camera.main.GetComponent<Music>().Play();
        });

        //加好友
        transform.Find("Start/Other/WhatDoYouDo/AddFriend").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Camera.main.GetComponent<Music>().Play();
            Application.OpenURL("https://group.example/join");
        });

        //声明
        transform.Find("Start/Other/WhatDoYouDo/CopyRight").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Camera.main.GetComponent<Music>().Play();
        });

        //音乐
        transform.Find("Music").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Image music = transform.Find("Music").GetComponent<Image>();
            // The icon toggles by its current sprite name, not by reading the audio state.
            music.sprite = Resources.Load<Sprite>(music.sprite.name == "声音开" ? "声音关" : "声音开");
            Camera.main.GetComponent<Music>().Pause();
        });
        
        //复制
        transform.Find("End/Copy").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Camera.main.GetComponent<Music>().Play();
            // TextEditor's SelectAll and Copy put the report text on the system clipboard.
            TextEditor editor = new TextEditor();
            editor.text = transform.Find("End/Image/Scroll View/Viewport/Content/InputField").GetComponent<InputField>().text;
            editor.SelectAll();
            editor.Copy();
        });

        //下载
        transform.Find("Start/Other/WhatDoYouDo/OpenGame").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Camera.main.GetComponent<Music>().Play();
            Application.OpenURL("https://store.example/app/1");
        });

        //打开排行
        transform.Find("Start/Rank").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Camera.main.GetComponent<Music>().Play();
            GetComponent<HelloBmob>().GetRanking();
        });

        //开始
        transform.Find("Start/Start").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Camera.main.GetComponent<Music>().Play();
            StartGame(false);
        });

        //重玩
        transform.Find("End/NewGame").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // Both replay and return reload scene 1; only replay sets re, which makes the new
            // Start skip the start screen.
            Camera.main.GetComponent<Music>().Play(true);
            SceneManager.LoadScene(1);
            re = true;
        });

        //直接退出
        transform.Find("End/ReturnMain").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Camera.main.GetComponent<Music>().Play(true);
            SceneManager.LoadScene(1);
        });

        //ID确认
        transform.Find("End/BG/InputField/Sure").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Camera.main.GetComponent<Music>().Play();
            string name = transform.Find("End/BG/InputField").GetComponent<InputField>().text;
            // Nickname rules: non-empty, at most seven characters, and no '*' character; each
            // failure shows a tip and keeps the panel open.
            if (string.IsNullOrEmpty(name))
            {
                HelloBmob.manager.ShowTip("昵称不能为空");
                return;
            }
            if (name.Length > 7)
            {
                HelloBmob.manager.ShowTip("昵称最多七个字符");
                return;
            }
            if (name.Contains("*"))
            {
                HelloBmob.manager.ShowTip("不能含有特殊字符*#/?");
                return;
            }
            player.nickName = name;
            // The nickname is saved under NICKNAME, which CreateBook reads to prefill the field in
            // later runs, then the score is sent with UpdateScore and the input panel is hidden.
            PlayerPrefs.SetString("NICKNAME", player.nickName);
            GetComponent<HelloBmob>().UpdateScore(player);
            transform.Find("End/BG").gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    void StartGame(bool first)
    {
        // Clears the replay flag, so a later plain reload shows the start screen again.
        re = false;
        //分数
        player = new Player();

        //加载问题与答案
        list = new List<Question>();
        //加载
        string[] entries=(Resources.Load("Config/Log") as TextAsset).text.Replace("\r\n", string.Empty).Split('*');
        
        // The resource has line breaks removed and is split on '*' into entries taken in groups of
        // three; each group yields one question from one of its three entries at random, so the
        // entry count must be a multiple of three.
        for (int i = 0; i < entries.Length; i+=3)
        {
            int random = UnityEngine.Random.Range(0, 3);
            string[] temp = entries[i + random].Split('#');
            Question question = new Question();
            question.question = temp[0];
            // Fields are split on '#': field 0 is the question and fields 1 up to the
            // second-to-last are candidates, so "Q#a#b#c#d#e" yields candidates a to d and skips
            // e.
            for (int j = 1; j < temp.Length - 1; j++)
            {
                question.answer.Add(temp[j]);
            }
            list.Add(question);
        }

        target.Clear();
        int count = 120;
        // Picks list.Count * 1.25 - 4 distinct scores from 4 to 119, since Range's upper bound is
        // exclusive; with 55 questions, i is 68 and 64 scores are chosen. A duplicate undoes j and
        // redraws, so the count must not exceed the 116 values available.
        for (int i = (int)(list.Count*1.25f),j=4 ; j < i; j++)
        {
            int temp = UnityEngine.Random.Range(4, count);
            if (target.Contains(temp))
            {
                j--;
            }
            else
            {
                target.Add(temp);
            }
        }
        target.Sort();

        UseGameObject(transform.Find("Start").gameObject, false);
        UseGameObject(transform.Find("Question").gameObject, true);
        // Loads list[0] into question before the first NextQuestion, which relies on it when first
        // is true.
        CopyLibrary(0);
        NextQuestion(first);
    }

    void UseGameObject(GameObject game,bool state)
    {
        game.SetActive(state);
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    /// <param name="timeOut"></param>
    void End(bool timeOut)
    {
        // Both branches end the run as a loss; timeOut only selects the report text.
        if (timeOut)
        {
            CreateBook(false, timeOut);
        }
        else
        {
            CreateBook(false, timeOut);
        }
    }

    /// <summary>
    /// Reached from CopyLibrary when the next unseen index equals list.Count.
    /// </summary>
    void Win()
    {
        CreateBook(true, false);
    }

    /// <summary>
    /// 创造调查报告
    /// </summary>
    /// <param name="win"></param>
    void CreateBook(bool win,bool timeOut)
    {
        // Setting deadline to infinity idles the timer in Update and keeps it from calling End
        // again.
        deadline = Mathf.Infinity;
        // The score counts every question shown, including the one that ended the run.
        transform.Find("End/Image/Scroll View/Title").GetComponent<Text>().text = "本次分数:"+ player.GetScore()+(win?"<color=red>    嫌疑解除</color>":"<color=green>    拘留查看</color>");
        string name = PlayerPrefs.GetString("NICKNAME");
        if (!string.IsNullOrEmpty(name))
        {
            transform.Find("End/BG/InputField").GetComponent<InputField>().text = name;
        }

        //报告
        string str = string.Empty;
        // A timeout, or a run with no recorded answer, gets one of seven stock lines at random
        // instead of the statement.
        if (dic.Count==0||timeOut)
        {
            List<string> vs = new List<string>();
            vs.Add("这么久都没有反应，做贼心虚了吗？跟我们去警察局接受进一步调查吧。");
            vs.Add("你回答问题时犹豫了太长时间，我们怀疑你涉嫌违法，请到警局协助调查……");
            vs.Add("你的回答超时了，无辜的人不需要思考这么久");
            vs.Add("你的回答超时了，这证明你想隐瞒什么，跟我们走一趟吧");
            vs.Add("五秒后我们结束了审问，这个对象不愿意配合我们的询问");
            vs.Add("你思考太长时间了，五秒钟绰绰有余");
            vs.Add("你就不能回答得再快一些，这证明你有罪");
            int a = UnityEngine.Random.Range(0, vs.Count);
            str = vs[a] + "\n\n惩处:行政拘留";
        }
        else
        {
            str += ("你的陈述是：\n\n");

            // The statement reads recorded answers by position in list, so list needs at least 55
            // questions in resource order; each sentence is added only if that question was
            // answered.
            if (dic.ContainsKey(list[0].question))
            {
                str += ("你说自己在" + dic[list[0].question]) + "上认识的女朋友，";
            }
            if (dic.ContainsKey(list[1].question))
            {
                str += ("网名叫" + dic[list[1].question] + "。");
            }
            if (dic.ContainsKey(list[2].question))
            {
                str += ("在你口中，她是一个喜欢" + dic[list[2].question] + "的漂亮女孩。");
            }
            if (dic.ContainsKey(list[3].question))
            {
                str += ("你们在今天的" + dic[list[3].question] + "来到这里然后被检查。");
            }
            if (dic.ContainsKey(list[4].question))
            {
                str += ("你喜欢称呼她为" + dic[list[4].question] + "。");
            }
            if (dic.ContainsKey(list[5].question))
            {
                str += ("你声称，你们是通过" + dic[list[5].question] + "碰面的。");
            }

            // Positions are read in the order the sentences need, not in numeric order: 7 before 6
            // here, and later 13 before 12, 23 before 22, 41 after 24 and 36 before 34.
            if (dic.ContainsKey(list[7].question))
            {
                str += ("在情侣酒店里面，你说你们刚才在" + dic[list[7].question] + "，");
            }
            if (dic.ContainsKey(list[6].question))
            {
                str += ("我们没有发现她最常用的化妆品" + dic[list[6].question] + "。");
            }
            if (dic.ContainsKey(list[8].question))
            {
                str += ("你清晰的记得你们交往了" + dic[list[8].question] + "。");
            }
            if (dic.ContainsKey(list[9].question))
            {
                str += ("她的名字" + dic[list[9].question] + "也深深印在你的心里。");
            }
            if (dic.ContainsKey(list[10].question))
            {
                str += ("她是一个喜欢运动的女孩，最喜欢的运动是" + dic[list[10].question] + "。");
            }

            if (dic.ContainsKey(list[11].question))
            {
                str += ("她今年已经" + dic[list[11].question] + "岁了，");
            }
            if (dic.ContainsKey(list[13].question))
            {
                str += ("是一个聪明的" + dic[list[13].question] + "女孩，");
            }
            if (dic.ContainsKey(list[12].question))
            {
                str += ("也是一个迷糊的" + dic[list[12].question] + "。");
            }

            if (dic.ContainsKey(list[14].question))
            {
                str += ("因为你跟女友联系很频繁，你记得她的手机尾号是" + dic[list[14].question] + "。");
            }
            if (dic.ContainsKey(list[15].question))
            {
                str += ("这次约会，她身上还带着" + dic[list[15].question] + "。");
            }

            if (dic.ContainsKey(list[16].question))
            {
                str += ("你介绍，她有一个有" + dic[list[16].question] + "口人的美满家庭。");
            }
            if (dic.ContainsKey(list[17].question))
            {
                str += ("她爸爸已经" + dic[list[17].question] + "岁了，");
            }
            if (dic.ContainsKey(list[18].question))
            {
                str += ("她妈妈已经" + dic[list[18].question] + "岁了。");
            }

            if (dic.ContainsKey(list[19].question))
            {
                str += ("跟很多女孩一样，她最喜欢吃" + dic[list[19].question] + "。");
            }
            if (dic.ContainsKey(list[20].question))
            {
                str += ("一般的消费都是你承担，所以她带着不多的现金，应该是" + dic[list[20].question] + "元。");
            }
            if (dic.ContainsKey(list[21].question))
            {
                str += ("你说你们上一次在" + dic[list[21].question] + "旅行非常开心。");
            }
            if (dic.ContainsKey(list[23].question))
            {
                str += ("也许跟很多" + dic[list[23].question] + "女孩一样，旅游和美食是她们的最爱。");
            }
            if (dic.ContainsKey(list[22].question))
            {
                str += ("你很关心她，她上一次大姨妈的时间是" + dic[list[22].question] + "");
            }

            if (dic.ContainsKey(list[24].question))
            {
                str += ("你也清晰记得。她跟你喜欢吃一样的水果，" + dic[list[24].question] + "是你们的最爱。");
            }
            if (dic.ContainsKey(list[41].question))
            {
                str += ("她也爱吃" + dic[list[41].question] + "。");
            }

            if (dic.ContainsKey(list[25].question))
            {
                str += ("她有很多双" + dic[list[25].question] + "号的鞋子。");
            }
            if (dic.ContainsKey(list[26].question))
            {
                str += ("她还有很多套" + dic[list[26].question] + "的内衣。");
            }

            if (dic.ContainsKey(list[28].question))
            {
                str += ("你跟她有一样的音乐品味，你们喜欢" + dic[list[28].question] + "的歌。");
            }
            if (dic.ContainsKey(list[29].question))
            {
                str += ("虽然你经常提醒少吃生冷食品，但是她还是爱吃" + dic[list[29].question] + "口味的冰淇淋。");
            }

            if (dic.ContainsKey(list[30].question))
            {
                str += ("她喜欢" + dic[list[30].question] + "色。");
            }
            if (dic.ContainsKey(list[31].question))
            {
                str += ("讨厌吃" + dic[list[31].question] + "。");
            }
            if (dic.ContainsKey(list[32].question))
            {
                str += ("讨厌" + dic[list[32].question] + "。");
            }
            if (dic.ContainsKey(list[33].question))
            {
                str += ("她经常把" + dic[list[33].question] + "这句话挂在嘴边。");
            }

            if (dic.ContainsKey(list[36].question))
            {
                str += ("挺喜欢安安静静看" + dic[list[36].question] + "，虽然已经看了很多遍了。");
            }
            if (dic.ContainsKey(list[34].question))
            {
                str += ("她还喜欢在闲暇时分，喝上一杯" + dic[list[34].question] + "。");
            }

            if (dic.ContainsKey(list[35].question))
            {
                str += ("如果有机会，她希望能待在" + dic[list[35].question] + "。");
            }
            if (dic.ContainsKey(list[37].question))
            {
                str += ("" + dic[list[37].question] + "对于她来说是不错的休闲选择。");
            }

            if (dic.ContainsKey(list[38].question))
            {
                str += ("她不喜欢" + dic[list[38].question] + "的歌，虽然什么不少人都喜欢听，不过对于这种节奏感，她不是很适应。");
            }
            if (dic.ContainsKey(list[39].question))
            {
                str += ("小时候，大家称她为" + dic[list[39].question] + "，这是一个可爱的昵称。");
            }

            if (dic.ContainsKey(list[40].question))
            {
                str += ("她喜欢的节日是" + dic[list[40].question] + "，一般会选择跟亲友相聚。");
            }
            if (dic.ContainsKey(list[42].question))
            {
                str += ("爱屋及乌，你能脱口而出她最好的闺蜜名字是" + dic[list[42].question] + "。");
            }

            if (dic.ContainsKey(list[43].question))
            {
                str += ("你们已经计划好了婚礼在" + dic[list[43].question] + "举行。");
            }
            if (dic.ContainsKey(list[44].question))
            {
                str += ("对于即将到来的春节，你们打算去" + dic[list[44].question] + "度过。");
            }

            if (dic.ContainsKey(list[45].question))
            {
                str += ("所有的美好都源于初见，你清晰的记得你们第一次见面的时间是" + dic[list[45].question] + "。");
            }
            if (dic.ContainsKey(list[46].question))
            {
                str += ("你们浓情蜜意的爱情纪念日是" + dic[list[46].question] + "。");
            }

            if (dic.ContainsKey(list[47].question))
            {
                str += ("情意绵绵，难免煲起了电话粥，你们最长的时间居然通话了" + dic[list[47].question] + "。");
            }
            if (dic.ContainsKey(list[48].question))
            {
                str += ("她喜欢" + dic[list[48].question] + "，这也是你第一次送她的礼物。");
            }

            if (dic.ContainsKey(list[49].question))
            {
                str += ("她是一个文艺的少女，除了喜欢看书，还喜欢看电影，比如" + dic[list[49].question] + "。");
            }
            if (dic.ContainsKey(list[50].question))
            {
                str += ("她除了信星座性格之外，也坚信自己的幸运数字是" + dic[list[50].question] + "。");
            }

            if (dic.ContainsKey(list[51].question))
            {
                str += ("学生时代的她是一个品学兼优的好同学，中学就读于" + dic[list[51].question] + "。");
            }
            if (dic.ContainsKey(list[52].question))
            {
                str += ("而在更早的小学时代，是就读于知名的" + dic[list[52].question] + "。");
            }

            if (dic.ContainsKey(list[53].question))
            {
                str += ("为了养生，她在卧室里种植了" + dic[list[53].question] + "。");
            }
            if (dic.ContainsKey(list[54].question))
            {
                str += ("跟其他女孩一样，对于彩妆很有研究，最常用的唇膏品牌是" + dic[list[54].question] + "。");
            }

            // win is true only when coming from Win; a loss that reaches here came from a
            // mismatch, so answer holds the clicked choice and dic holds the earlier answer to the
            // same question.
            if (win)
            {
                str += ("你的供述逻辑清晰，我们排除了你们违法的可能。非常抱歉，打扰了你们的美好夜晚。请继续。");
            }
            else
            {
                // Range(0, 5) yields 0 to 4, one of the five numbered cases.
                int a = UnityEngine.Random.Range(0, 5);
                str += "\n\n你的答案是:<color=blue>" + answer + "</color>\n";
                string s = "<color=red>" + dic[question.question] + "</color>";
                switch (a)
                {
                    case 0:
                        {
                            str += ("然而，在"+ question.question+"这个问题上，你两次的回答前后矛盾。你的供述很可疑，所以我们要将你们带回警局接受进一步调查。");
                        }
                        break;
                    case 1:
                        {
                            str += ("你大意了！\n这是你之前的答案:" + s);
                        }
                        break;
                    case 2:
                        {
                            str += ("你的回答与之前的不匹配。\n这是你之前的答案:" + s);
                        }
                        break;
                    case 3:
                        {
                            str += ("你之前可不是这么说的！\n这是你之前的答案:" + s);
                        }
                        break;
                    case 4:
                        {
                            str += ("无辜的人是没必要撒谎的！\n这是你之前的答案:" + s);
                        }
                        break;
                    default:
                        {
                            str += ("骗子！");
                        }
                        break;
                }
                str += "\n\n惩处:行政拘留";
            }
        }

        //最高记录
        int max = PlayerPrefs.GetInt("MAX");
        // The best score is stored under MAX and is read by UpdateUI in the next run.
        if (player.GetScore() > max)
        {
            PlayerPrefs.SetInt("MAX", player.GetScore());
        }
        transform.Find("End/Image/Scroll View/Viewport/Content/InputField").GetComponent<InputField>().text= str;
        transform.Find("End").gameObject.SetActive(true);
        // Scrolls the report back to the top each time it is shown.
        transform.Find("End/Image/Scroll View/Viewport/Content").GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// 更新当次游玩分数与最高分
    /// </summary>
    void UpdateUI()
    {
        // The record shown is the stored MAX, which changes only when a run ends, so during play
        // it reflects earlier runs.
        HelloBmob.manager.UseText(transform.Find("Question/Top/Score"), "当前分数:"+player.score+ "\n最高纪录:" + PlayerPrefs.GetInt("MAX"));
    }

    /// <summary>
    /// 获取后续的游戏倒计时
    /// </summary>
    /// <returns></returns>
    float GetNextTime()
    {
        // Brackets by score: up to 5 gives 4 s, 6 to 20 gives 3.5 s, 21 to 46 gives 3 s, 47 to 60
        // gives 2.5 s, and above 60 gives 2 s.
        float time = 0;
        int score = player.GetScore();
        if (score <= 5)
        {
            time = 4;
        }
        else if (score > 5 && score <= 20)
        {
            time = 3.5f;
        }
        else if (score > 20 && score <= 46)
        {
            time = 3f;
        }
        else if (score > 46 && score <= 60)
        {
            time = 2.5f;
        }
        else
        {
            time =2f;
        }
        // thinkTime keeps the bracket length so that Update can scale the fill.
        thinkTime = time;
        // Returns an absolute time with 0.2 s of grace: at score 30 and realtimeSinceStartup 100
        // it returns 103.2.
        time = Time.realtimeSinceStartup + time +0.2f;
        return time;
    }
}
/// <summary>
/// 问题
/// </summary>
public class Question
{
    /// <summary>
    /// The question text is also the key into Main's answer dictionary, so two questions with the
    /// same text share one recorded answer.
    /// </summary>
    public string question;
    /// <summary>
    /// Holds the candidates read from the resource until NextQuestion replaces them with the four
    /// shown choices.
    /// </summary>
    public List<string> answer = new List<string>();
}
/// <summary>
/// 玩家的信息
/// </summary>
public class Player
{
    public string nickName;
    public string id;
    public int rank;

    /// <summary>
    /// 当前分数
    /// </summary>
    public string score = "0";
    /// <summary>
    /// 问题下标
    /// </summary>
    public string num = "0";

    /// <summary>
    /// 进入下一个问题
    /// </summary>
    public void AddNum()
    {
        // Counters are kept as strings and parsed on every change; a non-numeric value makes
        // int.Parse throw.
        int temp = int.Parse(num);
        temp++;
        num = temp.ToString();
    }

    /// <summary>
    /// 当前分数+1
    /// </summary>
    public void AddScore()
    {
        // Called once per question shown, whether it is new or repeated.
        int temp = int.Parse(score);
        temp++;
        score = temp.ToString();
    }
    public int GetScore()
    {
        return int.Parse(score);
    }
    public int GetNum()
    {
        return int.Parse(num);
    }
}
