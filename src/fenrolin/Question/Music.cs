using UnityEngine;
/// <summary>
/// 音效与背景音乐，挂在主摄像机上
/// </summary>
public class Music : MonoBehaviour
{
    /// <summary>
    /// 按键音，返回类的按钮用 Back
    /// </summary>
    public void Play(bool back = false)
    {
        // Each sound has its own AudioSource, so muting BG leaves Click and Back audible.
        transform.Find(back ? "Back" : "Click").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// 背景音乐静音开关
    /// </summary>
    public void Pause()
    {
        AudioSource bg = transform.Find("BG").GetComponent<AudioSource>();
        bg.mute = !bg.mute;
    }
}
