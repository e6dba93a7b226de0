/*
 * Runs a nine-tile swap puzzle. The handler registered in Start records each tile's starting local
 * position as its home. Unless achievement slot 10 is complete, it then shuffles the tiles with
 * InitGame. Z_ClickZi selects one tile, swaps it with the next tile clicked, and completes the
 * task once every tile is home again. The ElementContent boxes are switched on by InitATItem and
 * switched off on completion, on time-out, or when the achievement is already done.
 */
using UnityEngine;

public class AT_IssueTask_FC_DALSAVEX : AT_IssueTask
{
    [Space(20)] public Transform[] nineTran;
    /// <summary>
    /// Home local position of each tile, indexed like nineTran. nineTran needs at least nine
    /// entries, because these fixed arrays and the loops over them run to nine.
    /// </summary>
    private Vector3[] ninePos = new Vector3[9];
    private ElementContent[] elementContent = new ElementContent[9];
    private bool alreadyOneOnChecked = false;
    private int alreadyOnCheckedIndex = 0;

    void Start()
    {
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() =>
        {
            for (int i = 0; i < ninePos.Length; i++)
            {
                ninePos[i] = nineTran[i].localPosition;
            }

            for (int i = 0; i < elementContent.Length; i++)
            {
                elementContent[i] = nineTran[i].GetComponent<ElementContent>();
            }


            if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[10])
            {
                for (int i = 0; i < elementContent.Length; i++)
                {
                    elementContent[i].SetBoxState(false);
                }
            }
            else
            {
                InitGame();
            }
        });
    }


    private void InitGame()
    {
        // 九个数字的顺序
        int[] random_number = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
        // Each slot is swapped with a random slot. Random.Range with int arguments excludes the
        // upper bound, so the chosen index is 0 to 8.
        for (int i = 0; i < random_number.Length; i++)
        {
            //随机一个下标
            int random_index = Random.Range(0, random_number.Length);

            //交换集合中两个数的位置
            var temp_num = random_number[random_index];
            random_number[random_index] = random_number[i];
            random_number[i] = temp_num;
        }

        for(int i = 0; i < nineTran.Length; i++)
        {
            // Tile i moves to the home of tile random_number[i]. For example, random_number[0] = 5
            // puts tile 0 at ninePos[5].
            nineTran[i].localPosition = ninePos[random_number[i]];
        }
    }

    // 至于点击相邻的 因为可以倍点击 所以相邻点击就没意义了
    public void Z_ClickZi(int index)
    {
        // The first click enlarges a tile to 1.3 and remembers it. The second click swaps the
        // remembered tile's position with the clicked one and shrinks the remembered tile to 0.9.
        // Clicking the same tile twice swaps it with itself, which only resets its scale.
        if (!alreadyOneOnChecked)
        {
            alreadyOneOnChecked = true;
            nineTran[index].localScale = Vector2.one * 1.3f;
            alreadyOnCheckedIndex = index;
        }
        else
        {
            alreadyOneOnChecked = false;
            nineTran[alreadyOnCheckedIndex].localScale = Vector2.one * .9f;
            var tempPos = nineTran[alreadyOnCheckedIndex].localPosition;
            nineTran[alreadyOnCheckedIndex].localPosition = nineTran[index].localPosition;
            nineTran[index].localPosition = tempPos;
        }

        int checkCorrectCount = 0;
        for (int i = 0; i < nineTran.Length; i++)
        {
            // Unity's Vector3 == compares approximately. Positions here are only ever copied
            // between tiles, so a tile at home matches its stored value.
            if (nineTran[i].localPosition == ninePos[i])
            {
                checkCorrectCount++;
            }
        }

        if (checkCorrectCount == 9)
        {
            for (int i = 0; i < elementContent.Length; i++)
            {
                elementContent[i].SetBoxState(false);
            }

            CompleteTask(Vector3.zero);
        }


    }


    protected override void InitATItem()
    {
        base.InitATItem();

        for (int i = 0; i < elementContent.Length; i++)
        {
            elementContent[i].SetBoxState(true);
        }
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        for (int i = 0; i < elementContent.Length; i++)
        {
            elementContent[i].SetBoxState(false);
        }

        alreadyOneOnChecked = false;
        // Drops any half-made selection and shrinks the last selected tile, so the next click
        // starts a new pair.
        nineTran[alreadyOnCheckedIndex].localScale = Vector2.one * .9f;
    }


}
