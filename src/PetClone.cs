/*
 * Pet clone for the carousel. After the base setup, a visible sprite shows the pet's data-log icon
 * at half its pixel-perfect size, tinted black but with the tween data's alpha.
 */
using UnityEngine;

public class PetClone : BaseClone {
    public EnemyInstance petEnemyInstance;
    public PetData petData;
    public DataLogEntry petDatalogEntry;

    public override void Initialize(CloneTweenData tweenData, int index) {
        base.Initialize(tweenData, index);

        if (this.cloneSprite != null && this.cloneSprite.enabled) {
            this.cloneSprite.spriteName = this.petEnemyInstance.dataLogIconName;
            this.cloneSprite.MakePixelPerfect();
            this.cloneSprite.transform.localScale *= 0.5f;
            this.cloneSprite.color = new Color(0f, 0f, 0f, tweenData.cloneColor.a);
        }
    }
}
