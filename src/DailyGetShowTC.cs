/*
 * Fills a reward popup with an icon, title and count, plays a sound, shows the panel and its
 * backdrop and starts the particle effect; the close button, wired once in Awake, hides both
 * objects again.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyGetShowTC : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public ParticleSystem par;
    public Button btn_Close;
    public Image img_Icon;

    public Text txt_Title;
    public Text txt_Count;

    

    public void SetFont(Font font){
        txt_Title.font=txt_Count.font=font;
    }

    public void OpenWindow(Sprite sp_Icon,string title,string count)
    {
        img_Icon.sprite = sp_Icon; 

        txt_Title.text = title;
        txt_Count.text = count;

        Singleton<AudioSourceManager>.Instance.PlayAudioGoldBaokai();

        HCUtils.Show(main);
        HCUtils.Show(zhezhao);

        par.Play();
    }

    private void Awake()
    {
        // Wired once here, so repeated OpenWindow calls never stack close handlers.
        btn_Close.onClick.AddListener(CloseWindow);
    }
    private void CloseWindow()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }
}
