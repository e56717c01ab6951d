/*
 * Reads and writes the "Player" table through the BmobUnity component on the same object, and
 * fills the Tip, Rank and Bullet texts under this object before showing them. Awake stores this
 * instance in the static manager and fetches bmob, so the upload and query methods need a frame to
 * have run first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 云端数据：上传分数、排行榜与弹幕，也管界面上的文字
/// </summary>
public class HelloBmob : MonoBehaviour
{
    public static HelloBmob manager;
    BmobUnity bmob;

    void Awake()
    {
        manager = this;
        bmob = GetComponent<BmobUnity>();
    }

    /// <summary>
    /// 显示文字
    /// </summary>
    public void UseText(Transform t, string text)
    {
        t.GetComponent<Text>().text = text;
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    public void ShowTip(string tip)
    {
        UseText(transform.Find("Tip"), tip);
        transform.Find("Tip").gameObject.SetActive(true);
    }

    /// <summary>
    /// 上传昵称与分数：没有 id 就新建一行
    /// </summary>
    public void UpdateScore(Player player)
    {
        Dictionary<string, string> fields = new Dictionary<string, string> { { "nickName", player.nickName }, { "score", player.score } };
        // The first upload stores the returned objectId on the player, so later uploads update
        // that row instead of adding another.
        if (string.IsNullOrEmpty(player.id))
        {
            player.id = bmob.Create("Player", fields);
        }
        else
        {
            bmob.Update("Player", player.id, fields);
        }
    }

    /// <summary>
    /// 排行榜：分数从高到低，显示前十
    /// </summary>
    public void GetRanking()
    {
        // A score that is not an integer makes int.Parse throw. Ranks count from 1 in sorted
        // order, and OrderByDescending keeps ties in table order. For example, scores 3, 7, 5 give
        // 7 rank 1, 5 rank 2 and 3 rank 3, and only the first ten lines are shown.
        List<Player> players = bmob.Find("Player").OrderByDescending(r => int.Parse(r["score"]))
            .Select((r, i) => new Player { nickName = r["nickName"], score = r["score"], rank = i + 1 }).ToList();
        UseText(transform.Find("Rank"), string.Join("\n", players.Take(10).Select(p => p.rank + " " + p.nickName + " " + p.score)));
        transform.Find("Rank").gameObject.SetActive(true);
    }

    /// <summary>
    /// 弹幕：所有玩家的分数
    /// </summary>
    public void GetBulletScreen()
    {
        // Lists every row in table order, unsorted and uncapped.
        UseText(transform.Find("Bullet"), string.Join("\n", bmob.Find("Player").Select(r => r["nickName"] + ":" + r["score"])));
        transform.Find("Bullet").gameObject.SetActive(true);
    }
}
