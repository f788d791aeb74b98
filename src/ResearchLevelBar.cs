/*
 * Animates the hero's research XP bar from the starting level and XP to the current ones, then
 * shows the total XP gained beside the bar. Start walks each level from startingResearchLevel to
 * researchLevel. For each level it waits on ShowResearchLevel, which grows the current bar, then
 * the previous bar, between two fill ratios and finally sets the level label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResearchLevelBar : MonoBehaviour
{

    private HeroInstance hero = null;

    public UISprite prevXPBar = null;
    public UISprite curXPBar = null;

    public UILabel levelLabel = null;
    public UILabel xpGainedLabel = null;

    /// <summary>
    /// The bar's full scale is captured in Start; every bar width is this x times a fill ratio.
    /// </summary>
    private Vector3 scale = Vector3.zero;

    private float minFillAmount = 0.15f;

    private IEnumerator Start()
    {
        if (this.hero == null)
        {
            this.hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();
        }

        this.scale = this.curXPBar.transform.localScale;
    
        this.levelLabel.text = this.hero.startingResearchLevel.ToString();
        float startingXP = this.hero.startingResearchXP;
        float researchXP = this.hero.researchXP;
        float totalExpGained = this.hero.researchXPGained;

        for (int i = hero.startingResearchLevel; i <= hero.researchLevel; i++) {
            // fill ratio runs from 0.15 to 0.85, a 0.7 spread
            float startXPBarRatio = minFillAmount + (startingXP / this.hero.researchLevelUp[Mathf.Min(i, this.hero.researchLevelUp.Length-1)]) * 0.7f;
            float endXPBarRatio = 1f;
        
            // Only the first level starts from the stored XP. Later levels start at the minimum
            // with the previous bar hidden until ShowResearchLevel turns it on again.
            if (i > this.hero.startingResearchLevel) {
                startingXP = 0;
                startXPBarRatio = minFillAmount;
                this.prevXPBar.gameObject.SetActive(false);
            }
            else {
                this.prevXPBar.transform.localScale = new Vector3(this.scale.x * startXPBarRatio, this.scale.y, this.scale.z);
            }

            // When no level was gained, a single pass runs from the start XP to the current XP.
            if (this.hero.startingResearchLevel == this.hero.researchLevel) {
                endXPBarRatio = minFillAmount + (researchXP / this.hero.researchLevelUp[Mathf.Min(i, this.hero.researchLevelUp.Length-1)]) * 0.7f;
                yield return StartCoroutine(this.ShowResearchLevel(startXPBarRatio, endXPBarRatio, i, true));
            }
            else if (i == this.hero.researchLevel) {
                // The final level of a multi-level gain fills from 0 to the current XP ratio.
                startXPBarRatio = 0;
                endXPBarRatio = minFillAmount + (researchXP / this.hero.researchLevelUp[Mathf.Min(i, this.hero.researchLevelUp.Length-1)]) * 0.7f;
                yield return StartCoroutine(this.ShowResearchLevel(startXPBarRatio, endXPBarRatio, i, true));
            }
            else {
                // Levels passed in between fill to 1 and set the label to the next level.
                yield return StartCoroutine(this.ShowResearchLevel(startXPBarRatio, endXPBarRatio, i + 1, true));
            }
        }

        this.xpGainedLabel.text = "+" + totalExpGained;
        Vector3 xpGainedLabelPos = this.xpGainedLabel.transform.localPosition;

        // right of the curXPBar
        float x = this.curXPBar.transform.localPosition.x + this.curXPBar.transform.localScale.x;

        // A label already left of the bar's right edge is only recoloured white; otherwise it is
        // moved to that edge.
        if (xpGainedLabelPos.x < x) {
            this.xpGainedLabel.color = Color.white;
        }
        else {
            xpGainedLabelPos.x = x;
        }

        this.xpGainedLabel.transform.localPosition = xpGainedLabelPos;
        this.xpGainedLabel.gameObject.SetActive(true);
    }

    private IEnumerator ShowResearchLevel(float startRatio, float endRatio, int level, bool fillPrevXPBar = false) {
        float t = 0f;
        // The duration is the ratio span plus 0.3. For 0.5 to 1.0 that is 0.8, so the current bar
        // takes 0.4 s at double speed and, after a 0.5 s pause, the previous bar takes 0.8 s.
        float timer = endRatio - startRatio + 0.3f;
        float ratio = 0f;

        while (t < timer) {
            yield return null;

            t += Time.deltaTime*2;
            ratio = Mathf.Lerp(startRatio, endRatio, (t / timer));
            this.curXPBar.transform.localScale = new Vector3(this.scale.x * ratio, this.scale.y, this.scale.z);
        }

        t = 0f;

        // Wait for a while before refilling
        yield return new WaitForSeconds(0.5f);

        if (fillPrevXPBar) {
            if (!this.prevXPBar.gameObject.activeSelf) {
                this.prevXPBar.gameObject.SetActive(true);
            }

            while (t < timer) {
                yield return null;
                
                t += Time.deltaTime;
                ratio = Mathf.Lerp(startRatio, endRatio, (t / timer));
                this.prevXPBar.transform.localScale = new Vector3(this.scale.x * ratio, this.scale.y, this.scale.z);
            }
        }
        this.levelLabel.text = level.ToString();
    }

	void OnDestroy () {
	    this.StopAllCoroutines();
	}
}
