/*
 * Filters Image results of the attached selector by their sprite. Reset points the selector at
 * Image so results can be cast. CullResult first removes every except-sprite match, one sprite per
 * pass. It then keeps only expect-sprite matches when that list is non-empty.
 */
using UnityEngine;
using System.Collections.Generic;
using ExtensityMethodLibrary;
using UnityEngine.UI;

public class SelectorImageCondition : SelectorCondition
{
    //images with a sprite in exceptSprites are culled, when expectSprites is not empty only images with a sprite in it are kept
    public List<Sprite> exceptSprites = new List<Sprite>();
    public List<Sprite> expectSprites = new List<Sprite>();

    public override void Reset()
    {
        base.Reset();
        targetSelector.targetTypeName = "Image";
    }

    [ContextMenu("Cull Result")]
    public override void CullResult()
    {
        if (targetSelector == null)
        {
            return;
        }

        ExtensityMethod.ClearNullItem(ref targetSelector.results);
        for (int j = 0; j < exceptSprites.Count; j++)
        {
            CullObjectByExceptSprite(exceptSprites[j]);
        }
        // An empty expectSprites list means no whitelist, so every result that survived the except
        // pass is kept.
        if (expectSprites.Count>0) {
            CullObjectByExpectSprite(expectSprites);
        }
    }
    private void CullObjectByExceptSprite(Sprite exceptSprite)
    {

        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            Image renerer = targetSelector.results[i] as Image;
            if (renerer.sprite== exceptSprite)
            {
                targetSelector.results.RemoveAt(i);
                // Decrementing re-checks slot i, which now holds the next element after RemoveAt.
                i--;
            }
        }

    }

    private void CullObjectByExpectSprite(List<Sprite> expectSpriteList)
    {

        for (int i = 0; i < targetSelector.results.Count; i++)
        {
            Image renerer = targetSelector.results[i] as Image;
            // Results start out marked for removal and are kept only when their sprite equals one
            // of the listed sprites.
            bool cullFlag = true;
            for (int j = 0; j < expectSpriteList.Count; j++)
            {
                if (renerer.sprite == expectSpriteList[j])
                {
                    cullFlag = false;
                    break;
                }
            }
            if (cullFlag)
            {
                targetSelector.results.RemoveAt(i);
                i--;
            }
        }

    }
}
