/*
 * One bubble in the splash game, whose stage i (0 to 4) picks its sprite from btnSpr, with 0
 * meaning burst. A click, a hit from a layer-4 object or a skip advances the stage. Going past 4
 * wraps to 0 and spawns a fenlie copy, whose children are added to the game's splitWater list.
 */
using UnityEngine;
using UnityEngine.UI;

public class AT_TaskItem_PaoPao_SH : MonoBehaviour
{
    public Transform parent;
    public int i;
    public ElementContent thisElem;
    public TC_Game3_SHYD_SH tC_Game3_SHYD_SH;
    public GameObject fenlie;

    private void Start()
    {
        RandomPaoPao();
      
        thisElem.SetL_ClickAction(() =>
        {
            Z_Click(true);
        });
    }


    public void RandomPaoPao()
    {
        // The int overload of Range excludes its upper bound, giving stages 0 to 4, so a bubble
        // may start already at 0.
        i = Random.Range(0, 5);
        thisElem.SprteR.sprite = tC_Game3_SHYD_SH.btnSpr[i];
    }

    public void SkipPaoPao()
    {
        if(i != 0)
        {
            // Set to the last stage so the following Z_Click(false) bursts it.
            i = 4;
            thisElem.SprteR.sprite = tC_Game3_SHYD_SH.btnSpr[i];
            Z_Click(false);
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 4 && i != 0)
        {
            Z_Click(false);
            Destroy(collision.gameObject);
        }
    }


    /// <param name="isClick">点击（true）结算（false）判断</param> 
    public void Z_Click(bool isClick)
    {
        // Clicks need moves left in count; trigger and skip advances (isClick false) ignore the
        // budget and cost nothing.
        if (tC_Game3_SHYD_SH.count > 0 || !isClick)
        {
            i++;
            if (i <= 4)
            {
                thisElem.SprteR.sprite = tC_Game3_SHYD_SH.btnSpr[i];
            }
            else
            {
                // Example: a bubble at stage 4 goes to 5, which resets it to 0 and spawns the
                // burst at this position.
                i = 0;
                thisElem.SprteR.sprite = tC_Game3_SHYD_SH.btnSpr[0];
                var a = Instantiate(fenlie, parent);
                a.Show();
                a.transform.position = this.transform.position;
                for (int j = 0; j < a.transform.childCount; j++)
                {
                    tC_Game3_SHYD_SH.splitWater.Add(a.transform.GetChild(j).gameObject);
                }

            }

            if (isClick && tC_Game3_SHYD_SH.count > 0)
            {
                tC_Game3_SHYD_SH.CountReduce();
            }
        }
    }


    public void SetBoxState(bool istrue)
    {
        thisElem.SetBoxState(istrue);
    }
}
