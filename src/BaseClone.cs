using UnityEngine;

public class BaseClone : MonoBehaviour {
    public UISprite cloneSprite;
    public CloneState state;
    public int index;
    public GameObject animPrefab;

    // Places the clone on the spot and keeps the spot's index.
    public virtual void Initialize(CloneTweenData tweenData, int index) {
        this.transform.localPosition = tweenData.position;
        this.transform.localScale = tweenData.scale;
        if (this.cloneSprite != null) {
            this.cloneSprite.color = tweenData.cloneColor;
        }
        this.index = index;
    }
}
