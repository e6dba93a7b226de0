/*
 * A click turns the box off and moves the cloud by moveDistance along x over moveTime. Starting 3
 * seconds after the click, it moves the cloud back over moveTime and then turns the box on again.
 * With moveTime 1, the cloud stays out from 1 to 3 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class ClickToMove : MonoBehaviour
{
    private ElementContent elementContent;
    public Transform cloud;
    public float moveTime;
    public float moveDistance;
    // Start is called before the first frame update
    void Start()
    {
        elementContent = GetComponent<ElementContent>();
        elementContent.AddL_ClickAction(()=> 
        {
            elementContent.SetBoxState(false);
            cloud.DOBlendableLocalMoveBy(new Vector2(moveDistance,0), moveTime);
            cloud.DOBlendableLocalMoveBy(new Vector2(-moveDistance, 0), moveTime).SetDelay(3).OnComplete(()=> 
            {
                elementContent.SetBoxState(true);
            });
        });
    }

  
}
