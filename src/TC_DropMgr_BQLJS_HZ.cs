/*
 * Feeds one column of falling food. While the game runs it waits out a delay, then every timer
 * seconds picks a random sprite, gives the next of its four child slots that food type, re-arms
 * its catch flag and shows it. The children move themselves; ReSetElement restores the start
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TC_DropMgr_BQLJS_HZ : MonoBehaviour
{
    public TC_Game2_BQLJS_HZ tC_Game2_BQLJS_HZ;

    /// <summary>
    /// 每个食物出现的时间间隔
    /// </summary>
    [Header("每个食物出现的时间间隔")]
    public float timer = 3;

    /// <summary>
    /// 处于哪一列
    /// </summary>
    [Header("处于哪一列")]
    public int posIndex;

    /// <summary>
    /// Both arrays are filled in Start from the first four children, so the object needs at least
    /// four children carrying an Image and a TC_Drop_BQLJS_HZ.
    /// </summary>
    Image[] fourImages = new Image[4];

    TC_Drop_BQLJS_HZ[] tC_Drop_BQLJS_HZs = new TC_Drop_BQLJS_HZ[4];

    public float dealyTime;

    /// <summary>
    /// Keeps the inspector's initial delay so ReSetElement can restore it after dealyTime has been
    /// reused as the countdown.
    /// </summary>
    float _timer;

    int index;

    int randomIndex;

    private void Start()
    {
        for (int i = 0; i < fourImages.Length; i++)
        {
            fourImages[i] = transform.GetChild(i).GetComponent<Image>();
            tC_Drop_BQLJS_HZs[i] = transform.GetChild(i).GetComponent<TC_Drop_BQLJS_HZ>();
        }

        _timer = dealyTime;
    }

    private void Update()
    {
        if (!tC_Game2_BQLJS_HZ.isStartGame) return;
        // dealyTime is the countdown to the next spawn: first the inspector delay, then timer
        // after each spawn. With a delay of 1 and timer 3, food appears after 1 s of play, then
        // every 3 s.
        if (dealyTime > 0)
        {
            dealyTime -= Time.deltaTime;
            return;
        }

        dealyTime = timer;

        randomIndex = Random.Range(0, tC_Game2_BQLJS_HZ.sprites.Length);
        tC_Drop_BQLJS_HZs[index].foodType = randomIndex;
        tC_Drop_BQLJS_HZs[index].isOnlyOne = true;
        fourImages[index].sprite = tC_Game2_BQLJS_HZ.sprites[randomIndex];
        fourImages[index].SetNativeSize();
        HCUtils.Show(fourImages[index].gameObject);


        //在这里生成食物，有一个时间间隔
        if (index < 3)
        {
            index++;
        }
        else
        {
            index = 0;
        }
    }

    public void ReSetElement()
    {
        // Only visible slots are hidden and returned to the column origin; the next spawn again
        // waits the initial delay.
        index = 0;
        dealyTime = _timer;
        for (int i = 0; i < fourImages.Length; i++)
        {
            if (fourImages[i].gameObject.activeSelf)
            {
                HCUtils.Hide(fourImages[i].transform);
                fourImages[i].transform.localPosition = Vector3.zero;
            }
        }
    }
}
